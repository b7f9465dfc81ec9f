/*
 * Holds the hit particle and sound clip arrays for city fighters and picks a random shout.
 */
using UnityEngine;

public class FXHitContainerCity : FXHitContainerBase
{
    public GameObject particleHitTraining;

    public AudioClip[] soundFxGrunt;
    public AudioClip[] attackStart;

    public AudioClip[] shouts;

    public AudioClip[] soundFxMetal;

    public AudioClip GetRandomShout()
    {
        // The int overload of Random.Range excludes its upper bound, so the index stays within the
        // array.
        return this.shouts[Random.Range(0, this.shouts.Length)];
    }
}
