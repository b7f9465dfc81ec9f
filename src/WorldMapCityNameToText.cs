/*
 * Writes the user's name once, at Start, into the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapCityNameToText : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {
        GetComponent<Text>().text = GameFSM.userSaveGame.user.Username;
    }
}
