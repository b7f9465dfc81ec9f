using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ItemTests : GameTest
{
    private readonly StringWriter output = new StringWriter();
    private readonly ITestOutputHelper log;
    public ItemTests(ITestOutputHelper _log) { log = _log; }

    [Fact]
    public void Explore()
    {
        Session session = StartSession(output);
        session.Run("wait 3");
        output.GetStringBuilder().Clear();
        CityHud.Instance.armoryWindow.Open(CityManager.Instance.FindBuilding(UniqueBuildingTypes.ARMORY));
        session.Run("wait 0.1");
        session.Run("tap SellItem");
        session.Run("tap SoldTab");
        session.Run("tap SellItem");
        session.Run("tap ItemInfo");
        session.Run("tap LockItem");
        session.Run("tap CloseItem");
        session.Run("tap CloseArmory");
        CityHud.Instance.storehouseWindow.Open(CityManager.Instance.entities.Find(e => e.name == "Storehouse") as Building);
        session.Run("wait 0.1");
        session.Run("tap ConsumableInfo");
        session.Run("tap CloseItem");
        session.Run("tap CloseStorehouse");
        CityHud.Instance.FighterWindow.OpenWithOwnedFighter(CityManager.Instance.fighterEntities[0]);
        session.Run("wait 0.1");
        session.Run("tap RightWeaponSlot");
        session.Run("tap EquipItem");
        session.Run("tap EquipItem");
        session.Run("tap Consumables");
        session.Run("tap UseConsumable");
        File.WriteAllText("/tmp/6a/explore.txt", output.ToString());
    }
}
