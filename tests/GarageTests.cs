/*
 * Covers the customization garage for the cars under Plane/VehicleList. Each tab shows its prices,
 * camera, sound and rotate lock, and picks are previewed on the car. The basket totals locked
 * picks plus a locked car's price, and checkout buys, saves, or refuses when coins are short;
 * leaving without checkout puts the car back. Costs collects every printed CostText value in print
 * order, and Price joins the cart price with the checkout button's label.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests {
    static Transform Car(string path) { return GameObject.Find("Plane/VehicleList/" + path).transform; }
    static Color Mat(string path, int i) { return Car(path).GetComponent<Renderer>().materials[i].color; }
    static Mesh MeshOf(string path) { return Car(path).GetComponent<MeshFilter>().sharedMesh; }
    static string Costs(List<string> l) { return string.Join(" ", l.Where(x => x.Contains("/CostText: ")).Select(x => x.Substring(x.IndexOf(": ") + 2))); }
    static string Price() { return string.Join(" ", new[] { "ShoppingCart/Price", "CheckoutButton/Text" }.Select(t => GameObject.Find(t).GetComponent<Text>().text)); }

    [Fact]
    public void TabsPreviewAndTheBasketBuysItemsWithTheLockedCar() {
        Play p = new Play();
        List<string> l = p.Do("click VehicleMenu/NextButton", "click VehicleMenu/CustomizeButton");
        // The locked Vehicle1 is in the basket from the start, at 1,500.
        Assert.Equal("1,500 BUY", Price());
        string[] tabs = { "Color", "HoodDecal", "DoorDecal", "Rim", "RimColor", "CaliperColor" }, sounds = { "Paint", "Decal", "Decal", "WheelChange", "Paint", "Paint" },
            costs = { "750 1,250 2,750", "1,000 1,450", "850 1,150", "1,050 1,750", "550 1,050", "450 650" };
        Transform cams = GameObject.Find("Cameras").transform;
        // Colour, index 0, comes last, so its unlocked rotation is checked after five tabs that
        // lock it.
        foreach (int i in new[] { 1, 2, 3, 4, 5, 0 }) {
            l = p.Do("click Tabs/" + tabs[i] + "Tab", "wait 0.4");
            Assert.Equal(costs[i], Costs(l));
            Assert.Contains("animation: Fader FadingEffect", l);
            Assert.Contains("sound: " + sounds[i], l);
            // Exactly one child of Cameras is active: the one at the tab's index.
            Assert.Equal(cams.GetChild(i), cams.Cast<Transform>().Single(c => c.gameObject.activeSelf));
            Assert.Equal(i != 0, GameObject.Find("Plane").GetComponent<Rotate>().IsRotateLocked);
            // The rim tab lists Rim buttons, the decal tabs Decal buttons and the rest Color
            // buttons.
            p.Do("click ItemContainer/" + (i == 3 ? "Rim" : i == 1 || i == 2 ? "Decal" : "Color") + "Button(Clone)#2");
        }
        Assert.Equal(Color.red, Mat("Vehicle1/Body/BodyMesh", 0));
        Assert.StartsWith("Rim1 FL", MeshOf("Vehicle1/Caliper FL/Whl HD FL").name);
        Assert.Equal(Color.red, Mat("Vehicle1/Caliper RL", 0));
        // The second pick of each tab costs the first price listed for it: 1,500 + 750 + 1,000 +
        // 850 + 1,050 + 550 + 450 = 6,150.
        Assert.Equal("6,150 BUY", Price());

        // Exactly the total, so checkout must leave 0 coins.
        SaveManager.AddCoins(6150);
        l = p.Do("click CustomizationMenu/CheckoutButton");
        Assert.EndsWith("Caliper color: 450 | Vehicle 1: 1,500 | Total: 6,150 coins", Play.Text(l, "BasketPopUp/Message"));
        l = p.Do("click BasketPopUp/ConfirmButton");
        Assert.Equal(0, SaveManager.GetCoins());
        Assert.Equal(1, SaveManager.GetUnlockValue("Vehicle1"));
        Assert.Contains("analytics: event In-Game Store | Vehicle Purchase | Vehicle 1 | 1500", l);
        // Each of the six slots is saved as item 1, and its unlock key Vehicle1Customization-i--1
        // is set.
        for (int i = 0; i < 6; i++)
            Assert.True(SaveManager.GetCustomizationItem("Vehicle1", i) == 1 && SaveManager.GetUnlockValue("Vehicle1Customization-" + i + "--1") == 1);
        Assert.Equal("0 SAVE", Price());
        // The bought colour no longer shows a cost, leaving two of the three colour prices.
        Assert.Equal("1,250 2,750", Costs(l));
    }

    [Fact]
    public void BasketTotalsLockedPicksAndSaveKeepsOwnedChoices() {
        Play p = new Play();
        SaveManager.SaveUnlockValue("Vehicle0Customization-0--2", 1);
        // Pairs of a command list, split on ';', and the price shown afterwards; the colour saved
        // as owned adds nothing, so choosing it gives 0 SAVE again.
        string[] steps = { "click VehicleMenu/CustomizeButton", "0 SAVE", "click ItemContainer/ColorButton(Clone)#2", "500 BUY", "click ItemContainer/ColorButton(Clone)#3", "0 SAVE",
            "click Tabs/RimTab;wait 0.4;click ItemContainer/RimButton(Clone)#2", "800 BUY", "click ItemContainer/RimButton(Clone)#1", "0 SAVE" };
        for (int i = 0; i < steps.Length; i += 2) {
            p.Do(steps[i].Split(';'));
            Assert.Equal(steps[i + 1], Price());
        }
        // With nothing to pay, checkout saves the picks and goes straight back to the vehicle
        // menu.
        List<string> l = p.Do("click CustomizationMenu/CheckoutButton");
        Assert.Equal(2, SaveManager.GetCustomizationItem("Vehicle0", 0));
        Assert.Contains("shown: MenuCanvas/MainMenuCanvasGroup/VehicleMenu", l);
        Assert.Contains("hidden: Cameras/RimCamera", l);
        Assert.False(GameObject.Find("Plane").GetComponent<Rotate>().IsRotateLocked);
        Assert.Equal(Color.blue, Mat("Vehicle0/Body/BodyMesh", 0));
    }

    [Theory]
    [InlineData("key escape")]
    [InlineData("click CustomizationMenu/BackButton")]
    public void TooFewCoinsBuysNothingAndBackLeavesWithoutSaving(string back) {
        Play p = new Play();
        // One coin short of the 1,300 that the colour and rim cost together.
        SaveManager.AddCoins(1299);
        List<string> l = p.Do("click VehicleMenu/CustomizeButton", "click ItemContainer/ColorButton(Clone)#2", "click Tabs/RimTab",
            "click ItemContainer/RimButton(Clone)#2", "click CustomizationMenu/CheckoutButton");
        Assert.Equal("Not enough coins: 1,300 needed, you have 1,299", Play.Text(l, "NotEnoughCoinsPopUp/Message"));
        Assert.Equal(Color.red, Mat("Vehicle0/Body/BodyMesh", 0));
        Assert.Contains("shown: MenuCanvas/MainMenuCanvasGroup/VehicleMenu", p.Do("click NotEnoughCoinsPopUp/OkButton", back));
        // Backing out by escape or by the back button drops the previews: the body is white again
        // and the wheel uses the Rim0 mesh.
        Assert.Equal(Color.white, Mat("Vehicle0/Body/BodyMesh", 0));
        Assert.StartsWith("Rim0 FL", MeshOf("Vehicle0/Caliper FL/Whl HD FL").name);
        Assert.Equal(1299, SaveManager.GetCoins());
        Assert.Equal("0 0 0", SaveManager.GetCustomizationItem("Vehicle0", 0) + " " + SaveManager.GetCustomizationItem("Vehicle0", 3) + " " + SaveManager.GetUnlockValue("Vehicle0Customization-0--1"));
        Assert.Equal(GameManager.GameState.StartMenu, GameManager.Instance.State);
        p.Do("click VehicleMenu/CustomizeButton");
        Assert.Equal("0 SAVE", Price());
    }

    [Fact]
    public void DecalMeshIsProjectedOnTheBodyAndCleared() {
        Play p = new Play();
        p.Do("click VehicleMenu/CustomizeButton", "click Tabs/HoodDecalTab", "click ItemContainer/DecalButton(Clone)#3");
        Transform hood = Car("Vehicle0/Decals/HoodDecal"), body = Car("Vehicle0/Body/BodyMesh");
        Mesh mesh = MeshOf("Vehicle0/Decals/HoodDecal");
        Assert.True(mesh.name == "DecalMesh" && mesh.vertexCount > 0);
        // Every decal vertex, taken into body space, lies between 0.5 and 0.52 in y, and every UV
        // lies within x 0 to 0.5 and y 0.25 to 0.5.
        Assert.All(mesh.vertices, v => Assert.InRange(body.InverseTransformPoint(hood.TransformPoint(v)).y, 0.5f, 0.52f));
        Assert.All(mesh.uv, uv => Assert.True(uv.x >= 0 && uv.x <= 0.5f && uv.y >= 0.25f && uv.y <= 0.5f));
        p.Do("click ItemContainer/DecalButton(Clone)#1");
        Assert.False(hood.gameObject.activeSelf);
        p.Do("click Tabs/DoorDecalTab", "click ItemContainer/DecalButton(Clone)#2");
        Transform left = Car("Vehicle0/Decals/DoorDecalLeft"), right = Car("Vehicle0/Decals/DoorDecalRight");
        // The left door gets the DoorNumberReverse sprite and the right one DoorNumber; the left
        // mesh's UVs lie in the right half.
        Assert.Equal("DoorNumberReverse DoorNumber", left.GetComponent<Decal>().sprite.name + " " + right.GetComponent<Decal>().sprite.name);
        Assert.All(MeshOf("Vehicle0/Decals/DoorDecalLeft").uv, uv => Assert.InRange(uv.x, 0.5f, 1f));
        Assert.True(MeshOf("Vehicle0/Decals/DoorDecalRight").vertexCount > 0);
        p.Do("click ItemContainer/DecalButton(Clone)#1");
        Assert.False(left.gameObject.activeSelf || right.gameObject.activeSelf);
    }
}
