/*
 * Recreates the game's scenes in code for the text player. Obj, Add, Txt and Btn build objects:
 * one with no parent becomes an inactive root kept in roots, and one with a parent is attached
 * with its own active state. Each public Build method first unloads the current scene, sets every
 * serialized field and wires the listed button listeners, then calls Activate. Activate switches
 * on the collected roots, except the Prefabs templates and the Car, and empties the list for the
 * next build.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes that the engine would load: objects, components, the serialized fields and the
/// button events that the editor wires. Everything is built under inactive roots and activated once
/// wired, so every Awake sees its fields.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Roots created since the last Activate; only these are switched on by it.
    /// </summary>
    static List<GameObject> roots = new List<GameObject>();

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A root ignores active and stays off until Activate.
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
            return go;
        }
        // Passing false keeps the local position, rotation and scale under the new parent. Panels
        // pass active false, so they stay hidden until something activates them, while their
        // children default to active.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text txt = Add<Text>(name, parent);
        txt.text = text;
        return txt;
    }

    static Button Btn(string name, Transform parent, UnityAction wired = null)
    {
        Button btn = Add<Button>(name, parent);
        // Only buttons given a listener here are wired by the scene; the others start with none.
        if (wired != null)
        {
            btn.onClick.AddListener(wired);
        }
        return btn;
    }

    static void Activate()
    {
        foreach (GameObject root in roots)
        {
            // Prefabs stays off, so its children remain inactive templates; Car stays off until
            // MapCreater.CreateMap activates it.
            if (root.name != "Prefabs" && root.name != "Car")
            {
                root.SetActive(true);
            }
        }
        // Clearing keeps a later build from switching these objects on again.
        roots.Clear();
    }

    /// <summary>
    /// The game: scripts, the endless road and the car, camera, light, weather and the Canvas panels.
    /// </summary>
    public static void BuildGame()
    {
        EngineLoop.UnloadScene();
        Transform prefabs = Obj("Prefabs", null).transform;
        Obj("Scripts", null).AddComponent<SoundControl>();
        GameObject controller = Obj("GameController", null);
        // MapCreater sits on the same object as GameController, which reaches it through
        // mapCreater.
        controller.AddComponent<GameController>().mapCreater = controller.AddComponent<MapCreater>();

        GameObject car = Obj("Car", null);
        CarController carController = car.AddComponent<CarController>();
        // Front1 and Front2 are the anchors that CreateMap hands to InitLight through carLight.
        carController.carLight = Obj("lights", car.transform).transform;
        Obj("Front1", carController.carLight);
        Obj("Front2", carController.carLight);

        GameObject cam = Obj("Main Camera", null);
        GameCameraFllow follow = cam.AddComponent<GameCameraFllow>();
        // The camera follows the car's transform; CreateMap calls its Init to snap it into place
        // once the car is positioned.
        follow.target = car.transform;
        CarChallengeControl weather = Obj("CarChallengeControl", null).AddComponent<CarChallengeControl>();
        weather.cam = cam.AddComponent<Camera>();
        // A non-black background makes Screen report the sky as day.
        weather.cam.backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        weather.dirLight = Obj("Directional Light", null).AddComponent<Light>();
        weather.lightPrefab = Add<Light>("HeadLight", prefabs).gameObject;
        // The three weather objects start off, so the drive line reads weather normal until one of
        // them is set active.
        weather.weatherObjs = new GameObject[] { Obj("rain", weather.transform, false), Obj("snow", weather.transform, false), Obj("wind", weather.transform, false) };

        EndLessMapCreater creater = Obj("EndLessMapCreater", null).AddComponent<EndLessMapCreater>();
        creater.prefab = Obj("road", prefabs);
        // Index 0 is the coin and index 1 the diamond, the order by which EndLessMapUnit picks
        // them.
        creater.coins = new List<GameObject> { Obj("coin", prefabs), Obj("diamond", prefabs) };
        // EndLessMapUnit places and cycles these scenery templates by MapIndex.
        creater.objs = new List<GameObject> { Obj("trees", prefabs), Obj("houses", prefabs), Obj("hills", prefabs) };
        creater.startPos = Vector3.zero;
        creater.carRoot = car;
        creater.carCam = follow;
        creater.carChallenge = weather;

        Transform canvas = Obj("Canvas", null).transform;
        BuildMainPanel(canvas);
        BuildGamePanels(canvas);
        BuildShopPanels(canvas, prefabs);
        CurrencyPanel currency = Add<CurrencyPanel>("CurrencyPanel", canvas, false);
        currency.closeBtn = Btn("closeBtn", currency.transform);
        FastSpeedPanel fastSpeed = Add<FastSpeedPanel>("FastSpeedPanel", canvas, false);
        fastSpeed.closeBtn = Btn("closeBtn", fastSpeed.transform);
        // The Tip panel is active, but its text child starts off, so Screen prints a tip only once
        // that text is switched on.
        TipManager tip = Add<TipManager>("Tip", canvas);
        tip.tipTxt = Add<Text>("tip", tip.transform, false);
        tip.tipObj = tip.tipTxt.gameObject;
        Activate();
    }

    static void BuildMainPanel(Transform canvas)
    {
        MainPanel main = Add<MainPanel>("MainPanel", canvas, false);
        Transform t = main.transform;
        // The CanvasGroup lets the main panel be hidden by alpha, as CreateMap does, and Screen
        // skips a panel at alpha 0.
        main.mainCG = main.gameObject.AddComponent<CanvasGroup>();
        main.coinTxt = Txt("coinTxt", t);
        main.diamondTxt = Txt("diamondTxt", t);
        main.challengeTxt = Txt("challengeTxt", t);
        main.levelTxt = Txt("levelTxt", t);
        main.levelBtn = Btn("levelBtn", t);
        main.challengeBtn = Btn("challengeBtn", t);
        main.shopBtn = Btn("shopBtn", t);
        main.currencyBtn = Btn("currencyBtn", t);
        main.fastSpeedBtn = Btn("fastSpeedBtn", t);
        SlotPanel slots = Add<SlotPanel>("SlotPanel", t);
        // Twelve slot texts, one for each entry of GameData.slots.
        slots.slotTxts = new Text[12];
        for (int i = 0; i < 12; i++)
        {
            slots.slotTxts[i] = Txt("slot" + i, slots.transform);
        }
    }

    static void BuildGamePanels(Transform canvas)
    {
        GamePanel game = Add<GamePanel>("GamePanel", canvas, false);
        game.TimerTxt = Txt("TimerTxt", game.transform);
        game.grogressTxt = Txt("grogressTxt", game.transform);
        // The continue panel starts hidden inside the game panel, so its countdown and button are
        // not printed until it is shown.
        game.continuePanel = Obj("continuePanel", game.transform, false);
        game.continueTimerImg = Add<Image>("continueTimerImg", game.continuePanel.transform);
        game.continueTimerTxt = Txt("continueTimerTxt", game.continuePanel.transform);
        // continueBtn is the only button in these panels wired by the scene, to the panel's own
        // ContinueBtnClick.
        game.continueBtn = Btn("continueBtn", game.continuePanel.transform, game.ContinueBtnClick);

        ClgResultPanel result = Add<ClgResultPanel>("ClgResultPanel", canvas, false);
        Transform t = result.transform;
        result.coinTxt = Txt("coinTxt", t);
        result.diamondTxt = Txt("diamondTxt", t);
        result.lengthTxt = Txt("lengthTxt", t);
        result.rewardBtn = Btn("rewardBtn", t);
        result.doubleBtn = Btn("doubleBtn", t);
        // hudongBtn and hudongCloseBtn are children of the inactive hudongImg, so Screen shows
        // neither while it is hidden.
        result.hudongImg = Add<Image>("hudongImg", t, false);
        result.hudongBtn = Btn("hudongBtn", result.hudongImg.transform);
        result.hudongCloseBtn = Btn("hudongCloseBtn", result.hudongImg.transform);

        BuyClgTimesPanel buy = Add<BuyClgTimesPanel>("BuyClgTimesPanel", canvas, false);
        buy.recttransImg = Add<Image>("mask", buy.transform);
        // The panel child is not a list part, so Screen prints the price text and the three
        // buttons together on one line.
        buy.panel = Obj("panel", buy.transform).transform;
        Txt("priceTxt", buy.panel, "10钻石购买一次挑战");
        buy.buyBtn = Btn("buyBtn", buy.panel);
        buy.freeBtn = Btn("freeBtn", buy.panel);
        buy.closeBtn = Btn("closeBtn", buy.panel);

        LevelUpPanel levelUp = Add<LevelUpPanel>("LevelUpPanel", canvas, false);
        // Named panelRoot, so Screen prints each text, reward and button on its own line; each
        // reward holds a num text.
        levelUp.panelRoot = Obj("panelRoot", levelUp.transform).transform;
        t = levelUp.panelRoot;
        levelUp.levelTxt = Txt("levelTxt", t);
        levelUp.coinTxt = Txt("coinTxt", t);
        levelUp.diamondTxt = Txt("diamondTxt", t);
        levelUp.currencyTxt = Txt("currencyTxt", t);
        levelUp.coinReward = Obj("coinReward", t);
        levelUp.diamondReward = Obj("diamondReward", t);
        levelUp.planeReward = Obj("planeReward", t);
        Txt("num", levelUp.coinReward.transform);
        Txt("num", levelUp.diamondReward.transform);
        Txt("num", levelUp.planeReward.transform);
        levelUp.rewardBtn = Btn("rewardBtn", t);
        levelUp.doubleBtn = Btn("doubleBtn", t);
    }

    static void BuildShopPanels(Transform canvas, Transform prefabs)
    {
        ShopPanel shop = Add<ShopPanel>("ShopPanel", canvas, false);
        // Names ending in Content make Screen print each row of these lists on its own line.
        shop.carContent = Obj("carContent", shop.transform).transform;
        shop.cardContent = Obj("cardContent", shop.transform).transform;
        shop.closeBtn = Btn("closeBtn", shop.transform);

        // The car and card items are built under Prefabs, so they stay inactive templates,
        // assigned to carItemPrefab and cardItemPrefab.
        ShopCarItem car = Add<ShopCarItem>("ShopCarItem", prefabs);
        Transform t = car.transform;
        car.carImage = Add<Image>("carImage", t);
        car.carLevelText = Txt("carLevelText", t);
        car.carName = Txt("carName", t);
        car.canNotBuy = Txt("canNotBuy", t, "未解锁").gameObject;
        car.coinPrice = Txt("coinPrice", Obj("coinBox", t).transform);
        car.recducePrice = Txt("recducePrice", Obj("discountBox", t).transform);
        car.diamondPrice = Txt("diamondPrice", Obj("diamondBox", t).transform);
        // The coin button and the ad button both call Buy.
        car.canBuy = Btn("canBuy", t, car.Buy);
        car.adBuy = Btn("adBuy", t, car.Buy).gameObject;
        shop.carItemPrefab = car;

        ShopItemItem card = Add<ShopItemItem>("ShopItemItem", prefabs);
        t = card.transform;
        card.speed = Obj("speed", t);
        card.disCount = Obj("disCount", t);
        card.cardName = Txt("cardName", t);
        card.cardDesc = Txt("cardDesc", t);
        card.percent = Txt("percent", t);
        card.price = Txt("price", t);
        card.UnlockBtn = Btn("UnlockBtn", t, card.Buy).gameObject;
        card.LockedBtn = Txt("LockedBtn", t, "未解锁").gameObject;
        card.UnLocked = Txt("UnLocked", t, "已拥有").gameObject;
        shop.cardItemPrefab = card;

        UpgradeCarPanel upgrade = Add<UpgradeCarPanel>("UpgradeCarPanel", canvas, false);
        t = upgrade.transform;
        upgrade.carImg = Add<Image>("carImg", t);
        upgrade.carTxt = Txt("carTxt", t);
        upgrade.nextCarImg = Add<Image>("nextCarImg", t);
        upgrade.nextCarTxt = Txt("nextCarTxt", t);
        upgrade.upgradeBtn = Btn("upgradeBtn", t);
        upgrade.closeBtn = Btn("closeBtn", t);
    }

    /// <summary>
    /// The item screenshot scene: a ScreenShot whose items are the cars. Gives how long it runs.
    /// </summary>
    public static float BuildScreenShot()
    {
        EngineLoop.UnloadScene();
        Transform prefabs = Obj("Prefabs", null).transform;
        ScreenShot shot = Obj("ScreenShot", null).AddComponent<ScreenShot>();
        shot.gos = new List<GameObject>();
        // Each car gets one image named car plus its id, placed under the inactive Prefabs root.
        foreach (CarItem car in SlotManager.Instance.carItems)
        {
            Image image = Add<Image>("car" + car.id, prefabs);
            image.sprite = Resources.Load<Sprite>(car.SpritePath);
            shot.gos.Add(image.gameObject);
        }
        Activate();
        // Three seconds per car plus 1.5: with four cars this gives 13.5 seconds, which Main's
        // Wait runs as 405 frames.
        return shot.gos.Count * 3 + 1.5f;
    }
}
