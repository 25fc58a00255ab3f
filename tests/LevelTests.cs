/*
 * Builds each drag-and-drop level in code and hands its phases, prefabs and holders to the level's
 * manager. It then plays the level by dropping every item on its first target and running the
 * engine long enough for the manager to react. Phase and OneItemPhases create items with their own
 * targets and bind each itemDone to a manager callback such as NextPhase or ItemDoneInPhase
 * through EngineHost.Persist. Items, Place and Play find and drop them, and AssertRewarded checks
 * the shared ending. Since GameTest restores the game's statics only when a test starts, static
 * state carries over between the scene loads within the garden test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The six drag-and-drop levels, each started as its scene would start it and played to its end by
/// dragging its items onto their targets.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// A phase whose items, straight under it or in holder, each finish on coming over a target of
    /// their own (under targets, or the phase); done runs when an item is done.
    /// </summary>
    static Transform Phase(Transform parent, string name, string holder, int items, UnityAction done, Transform targets = null)
    {
        // Items sit at (0, 2i) and their targets at (4, 2i), so each item's target lies four units
        // to its right, and neighbours are two units apart. An empty holder name puts the items
        // straight under the phase. Each target gets a hidden Mark child, which the car wash test
        // reads.
        Transform phase = Node(parent, name, typeof(Animator)).transform;
        Transform itemsHolder = holder == "" ? phase : Node(phase, holder).transform;
        for (int i = 0; i < items; i++)
        {
            ItemDrag item = Item(itemsHolder, "Item" + i, new Vector3(0, 2 * i, 0));
            GameObject target = Node(targets ?? phase, name + "Target" + i, typeof(BoxCollider2D), typeof(TargetCondition_FinishAfterPeriodOfTime));
            Node(target.transform, "Mark").SetActive(false);
            target.transform.position = new Vector3(4, 2 * i, 0);
            item.targets.Add(target.GetComponent<Collider2D>());
            // Binds the manager callback to this item's itemDone, so every finished item drives
            // the manager.
            EngineHost.Persist(item.itemDone, done);
        }
        return phase;
    }

    /// <summary>
    /// count phases under Phases of one item each, straight under the phase; Phase0 has an empty
    /// first child, so its item is child 1, where the car wash and horse care look for it.
    /// </summary>
    static Transform[] OneItemPhases(int count, UnityAction done)
    {
        // Two parent steps up from Holder give the Phases root that every phase is created under.
        Transform phases = Node(null, "Phases/Phase0/Holder").transform.parent.parent;
        return Enumerable.Range(0, count).Select(i => Phase(phases, "Phase" + i, "", 1, done)).ToArray();
    }

    static ItemDrag[] Items(Transform holder)
    {
        // Only direct children carrying an ItemDrag are kept. Targets, marks and the empty Holder
        // under the same phase are dropped, and grandchildren are never searched.
        return holder.Cast<Transform>().Select(t => t.GetComponent<ItemDrag>()).Where(i => i != null).ToArray();
    }

    static void Place(ItemDrag item, float seconds)
    {
        // Only targets[0] is used, so an item with several targets is always dropped on its first
        // one.
        Drag(item.gameObject, item.targets[0].transform.position);
        EngineHost.Run(seconds);
    }

    static void Play(Transform phase, float seconds)
    {
        // Items are looked for in ItemsHolder when the phase has one, otherwise straight under the
        // phase. The list is taken once before any drop, and no time runs between drops; the
        // single wait comes after the last item.
        foreach (ItemDrag item in Items(phase.Find("ItemsHolder") ?? phase))
        {
            Place(item, 0);
        }
        EngineHost.Run(seconds);
    }

    static GameObject Hidden(string name)
    {
        // Created inactive so a test can assert that the manager switched it on.
        GameObject hidden = Node(null, name);
        hidden.SetActive(false);
        return hidden;
    }

    static void AssertRewarded(MenuManager menu, int coins, GameObject particles)
    {
        // Compares the absolute coin total with the reward, so it relies on GlobalVariables.coins
        // starting at the value GameTest restores.
        Assert.Equal(coins, GlobalVariables.coins);
        Assert.True(menu.transform.Find("PopUps/PopUpLevelCompleted").gameObject.activeSelf);
        Assert.True(particles.activeSelf);
    }

    [Fact]
    public void The_car_wash_runs_its_five_phases_then_pays_its_reward()
    {
        MenuManager menu = Scenes.Canvas();
        var manager = Node(null, "LevelCarWashManager").AddComponent<LevelCarWashManager>();
        manager.rewardCoins = 9;
        manager.sucsessParticles = Hidden("Particles");
        // Five one-item phases, each item calling NextPhase when it is done.
        manager.gamePhases = OneItemPhases(5, manager.NextPhase);
        EngineHost.Frame();
        // After the first frame, phase 1 must still be hidden, while phase 0 is checked as active
        // at the start of the loop.
        Assert.False(manager.gamePhases[1].gameObject.activeSelf);

        for (int phase = 0; phase < 5; phase++)
        {
            Assert.True(manager.gamePhases[phase].gameObject.activeSelf);
            // A phase's target Mark must be visible only in phases 3 and 4. After each drop and
            // 1.1 seconds, every phase except phase 3 must be hidden, while phase 3 stays active.
            Assert.Equal(phase >= 3, manager.gamePhases[phase].Find("Phase" + phase + "Target0/Mark").gameObject.activeSelf);
            Play(manager.gamePhases[phase], 1.1f);
            Assert.Equal(phase == 3, manager.gamePhases[phase].gameObject.activeSelf);
        }

        AssertRewarded(menu, 9, manager.sucsessParticles);
    }

    [Fact]
    public void Horse_care_brings_a_random_horse_and_shows_next_after_its_phases()
    {
        Scenes.Sound();
        var manager = Node(null, "LevelHorseCareManager").AddComponent<LevelHorseCareManager>();
        manager.characterHolder = Node(null, "CharacterHolder/Shadow").transform.parent;
        // Both horses are registered as prefabs so the manager can instantiate one. The choice is
        // random, so the check reads the static instantiatedHorseIndex to learn which clone must
        // be at child 0 of characterHolder, ahead of its Shadow.
        manager.horses = new[] { Node(null, "HorseBrown"), Node(null, "HorseWhite") };
        foreach (GameObject horse in manager.horses)
        {
            EngineHost.Prefab(horse);
        }
        manager.buttonNext = Node(null, "ButtonNext");
        manager.sucsessParticles = Hidden("Particles");
        manager.gamePhases = OneItemPhases(3, manager.NextPhase);
        EngineHost.Frame();
        Assert.Equal(manager.horses[GlobalVariables.instantiatedHorseIndex].name + "(Clone)", manager.characterHolder.GetChild(0).name);
        // buttonNext stays hidden until the last phase is played; unlike the car wash, every phase
        // here is expected hidden once it is done.
        Assert.False(manager.buttonNext.activeSelf);

        foreach (Transform phase in manager.gamePhases)
        {
            Assert.True(phase.gameObject.activeSelf);
            Play(phase, 1.1f);
            Assert.False(phase.gameObject.activeSelf);
        }

        Assert.True(manager.buttonNext.activeSelf);
        Assert.True(manager.sucsessParticles.activeSelf);
    }

    [Fact]
    public void Crops_are_chosen_planted_grown_and_rewarded()
    {
        MenuManager menu = Scenes.Canvas();
        var manager = Node(null, "LevelPlantingManager").AddComponent<LevelPlantingManager>();
        manager.rewardCoins = 4;
        manager.SucsessParticles = Hidden("Particles");
        manager.seedsLabelHolder = Node(null, "Labels/Carrots").transform.parent;
        manager.seedsLabelHolder2 = Node(null, "Labels2/Carrots").transform.parent;
        manager.cropsParticle = Add<ParticleSystemRenderer>(null, "CropsParticle");
        // The materials are named after the crops, so the particle's material name shows which
        // crop SelectCrops picked.
        manager.cropsMaterials = new[] { new Material { name = "Carrots" }, new Material { name = "Corn" } };
        manager.growingCropsHolder = Node(null, "GrowingCrops").transform;
        foreach (string crops in new[] { "Carrots", "Corn", "RaycastBlock" })
        {
            Node(manager.seedsLabelHolder, crops).SetActive(false);
            Node(manager.seedsLabelHolder2, crops).SetActive(false);
            // Each crop group gets two plants with Animators and starts hidden, so later checks
            // can see which group planting reveals.
            Node(manager.growingCropsHolder, crops + "/Crop0/Plant", typeof(Animator));
            Node(manager.growingCropsHolder, crops + "/Crop1/Plant", typeof(Animator));
            manager.growingCropsHolder.Find(crops).gameObject.SetActive(false);
        }
        Transform shovelTargets = Node(null, "ItemShovelAndSeedTargets").transform;
        // Four one-item phases and a five-item phase, each with an ItemsHolder, and every item
        // reports to ItemDoneInPhase. Phase 2's target is placed under ItemShovelAndSeedTargets
        // instead of under the phase itself.
        manager.gamePhases = new[] { 1, 1, 1, 1, 5 }.Select((items, i) => Phase(null, "Phase" + i, "ItemsHolder", items, manager.ItemDoneInPhase, i == 2 ? shovelTargets : null)).ToArray();
        EngineHost.Frame();

        // Index 1 must be the Corn entry: SelectCrops(1) must show that label in both holders and
        // put the Corn material on the crop particle.
        manager.SelectCrops(1);
        Assert.True(manager.seedsLabelHolder.GetChild(1).gameObject.activeSelf && manager.seedsLabelHolder2.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Corn", manager.cropsParticle.material.name);
        Play(manager.gamePhases[0], 1.1f);
        Play(manager.gamePhases[1], 1.1f);
        Assert.True(manager.gamePhases[2].gameObject.activeSelf);
        GameObject shovel = manager.gamePhases[2].Find("ItemsHolder/Item0").gameObject;
        // The shovel is played by hand rather than through Play, so it can be checked midway. It
        // hovers over its target at (4, 0) and must still be draggable after 0.4 seconds. Only
        // after another 0.2 seconds and the drop does the phase move on.
        EngineHost.BeginDrag(shovel, shovel.transform.position);
        EngineHost.DragTo(shovel, new Vector2(4, 0));
        EngineHost.Run(0.4f);
        Assert.True(shovel.GetComponent<ItemDrag>().isDraggable);
        EngineHost.Run(0.2f);
        EngineHost.EndDrag(shovel, new Vector2(4, 0));
        EngineHost.Run(1.1f);
        // Corn and the RaycastBlock group must be shown after the shovel phase. RaycastBlock must
        // be hidden again 1.6 seconds into phase 4.
        Assert.True(manager.growingCropsHolder.Find("Corn").gameObject.activeSelf);
        Assert.True(manager.growingCropsHolder.Find("RaycastBlock").gameObject.activeSelf);
        Play(manager.gamePhases[3], 1.1f);
        Assert.True(manager.gamePhases[4].gameObject.activeSelf);
        EngineHost.Run(1.6f);
        Assert.False(manager.growingCropsHolder.Find("RaycastBlock").gameObject.activeSelf);

        Animator plant = manager.growingCropsHolder.Find("Corn/Crop1/Plant").GetComponent<Animator>();
        // The checked sequence is: CropPhase on Corn's second plant stays 0 after GrowCrops(0.5),
        // is 1 after GrowCrops(2) and is 2 after GrowCrops(0).
        manager.GrowCrops(0.5f);
        Assert.Equal(0, plant.GetInteger("CropPhase"));
        manager.GrowCrops(2f);
        Assert.Equal(1, plant.GetInteger("CropPhase"));
        manager.GrowCrops(0f);
        Assert.Equal(2, plant.GetInteger("CropPhase"));
        Play(manager.gamePhases[4], 1.1f);

        AssertRewarded(menu, 4, manager.SucsessParticles);
    }

    static FruitAndVegStruct Fruit(string name)
    {
        // Every sprite gets a distinct name derived from the fruit name, so the test can tell
        // which sprite landed where; for example, the second basket's label must show PearLabel.
        return new FruitAndVegStruct { mainSprite = new Sprite { name = name }, rottenSprite = new Sprite { name = "Rotten" + name }, labelSprite = new Sprite { name = name + "Label" }, indicatorBgSprite = new Sprite { name = name + "Bg" } };
    }

    [Fact]
    public void The_fruit_stand_is_sorted_cleared_of_rotten_fruit_and_refilled()
    {
        MenuManager menu = Scenes.Canvas();
        Scenes.Sound();
        var manager = Node(null, "StandClassificationManager").AddComponent<StandClassificationManager>();
        manager.rewardCoins = 6;
        manager.sucsessParticles = Hidden("Particles");
        manager.stand = Node(null, "Stand").transform;
        Basket(manager.stand, "BasketApples", new Vector3(-2, 0, 0));
        Basket(manager.stand, "BasketPears", new Vector3(2, 0, 0));
        // Three items per basket over two baskets gives the six sorting items counted below.
        manager.itemsPerBasket = 3;
        manager.fruitsAndVegs = new[] { Fruit("Apple"), Fruit("Pear") };
        manager.itemPrefab = Item(null, "ItemFruit", Vector3.zero).gameObject;
        // The template starts with raycastTarget off, so finding it on for the rotten items later
        // shows that the manager turned it on.
        manager.itemPrefab.GetComponent<Image>().raycastTarget = false;
        EngineHost.Prefab(manager.itemPrefab);
        Transform phases = Node(null, "Phases").transform;
        GameObject trash = Node(phases, "Trash/TrashCan", typeof(BoxCollider2D), typeof(TargetCondition_Trash));
        trash.transform.position = new Vector3(0, -4, 0);
        Node(trash.transform, "BasketFull");
        // The phases are Sorting, Trash and Refill. The trash can and its BasketFull child sit
        // under Trash, and Refill's items sit two levels down in Box/ItemsHolder.
        manager.gamePhases = new[] { Node(phases, "Sorting/ItemsHolder").transform.parent, trash.transform.parent, Node(phases, "Refill/Box/ItemsHolder").transform.parent.parent };
        foreach (Transform phase in manager.gamePhases)
        {
            phase.gameObject.AddComponent<Animator>();
        }
        EngineHost.Run(0.6f);

        Assert.Equal("PearLabel", manager.stand.GetChild(1).Find("Indicator/Label").GetComponent<Image>().sprite.name);
        ItemDrag[] items = Items(manager.gamePhases[0].Find("ItemsHolder"));
        Assert.Equal(6, items.Length);
        // No sorting item may start out at its own target.
        Assert.All(items, item => Assert.NotSame(item.targets[0].transform, item.GetComponent<BasicEffects_Other>().positionTransformHolder.parent.parent));
        // The homes are captured before any drop, so the check after sorting compares against the
        // targets the items started with. By the rotten check below, two items must have the trash
        // can as their first target instead.
        Transform[] homes = items.Select(item => item.targets[0].transform).ToArray();
        // The drops alternate between the first and second three items, with 0.4 seconds after
        // each. Afterwards, three parent steps up from each item must reach its captured home.
        foreach (int i in new[] { 0, 3, 1, 4, 2, 5 })
        {
            Place(items[i], 0.4f);
        }
        Assert.Equal(homes, items.Select(item => item.transform.parent.parent.parent));

        ItemDrag[] rotten = items.Where(item => item.targets[0].gameObject == trash).ToArray();
        Assert.Equal(2, rotten.Length);
        Assert.All(rotten, item => Assert.True(item.GetComponent<Image>().raycastTarget));
        foreach (ItemDrag item in rotten)
        {
            Place(item, 0.5f);
        }
        // Once the rotten items are thrown away no basket may be full, and the refill box must
        // hold exactly as many items as there are free slots across both baskets.
        Assert.All(manager.stand.Cast<Transform>(), basket => Assert.False(basket.GetComponent<BasketClass>().basketIsFull));
        ItemDrag[] refill = Items(manager.gamePhases[2].Find("Box/ItemsHolder"));
        Assert.Equal(manager.stand.Cast<Transform>().Sum(basket => basket.GetComponent<BasketClass>().availableTargets.Count(slot => !slot.Value)), refill.Length);
        foreach (ItemDrag item in refill)
        {
            Place(item, 0.4f);
        }

        AssertRewarded(menu, 6, manager.sucsessParticles);
    }

    [Fact]
    public void Each_supply_box_goes_on_its_shelf_and_the_shelves_scroll_on()
    {
        MenuManager menu = Scenes.Canvas();
        Scenes.Sound();
        var manager = Node(null, "ShelfClassificationLevelManager").AddComponent<ShelfClassificationLevelManager>();
        manager.rewardCoins = 5;
        manager.numberOfSupplies = 3;
        manager.sucsessParticles = Hidden("Particles");
        manager.supplies = new[] { "Flour", "Milk", "Eggs" }.Select(name => new Sprite { name = name }).ToList();
        manager.wheelsAnimator = Add<Animator>(null, "Wheels");
        manager.supplyBoxesHolder = Node(null, "Boxes").transform;
        manager.supplyBoxesHolder.position = new Vector3(0, -5, 0);
        manager.shelfsHolder = Add<HorizontalLayoutGroup>(null, "Shelfs").transform;
        // The 800-wide shelf set plus the spacing of 40 gives the 840 step per scroll checked
        // below, and the 300-wide background gives a 300 step. For example, after the second box
        // the shelves must be at -1680 and the background at -600.
        manager.shelfsHolder.GetComponent<HorizontalLayoutGroup>().spacing = 40;
        manager.bgElementsHolder = Node(null, "Background").transform;

        GameObject box = Node(null, "Box", typeof(BoxCollider2D), typeof(ItemDrag));
        Add<Image>(box.transform, "Supply");
        GameObject shelfSet = Node(null, "ShelfSet");
        ((RectTransform)shelfSet.transform).sizeDelta = new Vector2(800, 400);
        for (int shelf = 0; shelf < 3; shelf++)
        {
            Add<Image>(shelfSet.transform, "Shelves/Shelf" + shelf + "/Colored/Supply");
            for (int slot = 0; slot < 3; slot++)
            {
                // Each shelf gets three slot targets at local (3 × shelf, 1.5 × slot), each with a
                // Frame and its own Supply image.
                GameObject target = Node(shelfSet.transform, "Shelves/Shelf" + shelf + "/Slots/Slot" + slot, typeof(Image), typeof(BoxCollider2D), typeof(TargetCondition_FinishAfterPeriodOfTime));
                target.transform.localPosition = new Vector3(shelf * 3, slot * 1.5f, 0);
                Node(target.transform, "Frame");
                Add<Image>(target.transform, "Supply");
            }
            Node(shelfSet.transform, "Props/Prop" + shelf).SetActive(false);
        }
        GameObject bg = Node(null, "Bg/Tree").transform.parent.gameObject;
        ((RectTransform)bg.transform).sizeDelta = new Vector2(300, 400);
        manager.supplyBoxPrefab = box;
        manager.shelfSetPrefab = shelfSet;
        manager.bgElementsPrefabs = new[] { bg };
        manager.lastBgElementPrefab = Node(null, "LastBg");
        foreach (GameObject prefab in new[] { box, shelfSet, bg, manager.lastBgElementPrefab })
        {
            EngineHost.Prefab(prefab);
        }
        EngineHost.Frame();
        // Box(i) counts back from the last child of supplyBoxesHolder, so Box(0) is the last
        // sibling. Before its turn, Box(1) must be neither draggable nor have an enabled collider.
        ItemDrag Box(int i) => manager.supplyBoxesHolder.GetChild(manager.supplyBoxesHolder.childCount - 1 - i).GetComponent<ItemDrag>();
        Assert.False(Box(1).isDraggable || Box(1).GetComponent<Collider2D>().enabled);

        for (int i = 0; i < 3; i++)
        {
            ItemDrag supplies = Box(i);
            Assert.True(supplies.isDraggable);
            Assert.NotEmpty(supplies.targets);
            // Every target of the current box must be enabled, have its own Image switched off and
            // share one parent, which in this layout is the Slots node of a single shelf.
            Assert.All(supplies.targets, slot => Assert.True(slot.enabled && !slot.GetComponent<Image>().enabled && slot.transform.parent == supplies.targets[0].transform.parent));
            Drag(supplies.gameObject, supplies.targets[0].transform.position);
            EngineHost.Run(3.5f);
            Assert.Equal(-840f * (i + 1), manager.shelfsHolder.GetComponent<RectTransform>().anchoredPosition.x, 1);
            Assert.Equal(-300f * (i + 1), manager.bgElementsHolder.GetComponent<RectTransform>().anchoredPosition.x, 1);
            // The first child of the first shelf set must be active after the first box and
            // inactive after the second and third.
            Assert.Equal(i < 1, manager.shelfsHolder.GetChild(0).GetChild(0).gameObject.activeSelf);
        }

        // After three boxes, the background holder's fourth child must be the LastBg clone.
        Assert.Equal("LastBg(Clone)", manager.bgElementsHolder.GetChild(3).name);
        AssertRewarded(menu, 5, manager.sucsessParticles);
    }

    [Fact]
    public void The_garden_is_cleaned_then_decorated_and_the_next_visits_open_in_decoration_mode()
    {
        Scenes.Sound();
        // The scene factory is registered under the scene name, so every Application.LoadLevel
        // call below rebuilds the whole level. Only static state can carry over from one visit to
        // the next.
        EngineHost.Scenes["07_GardenDecoration"] = () =>
        {
            var garden = Node(null, "LevelGardenDecorationManager").AddComponent<LevelGardenDecorationManager>();
            garden.buttonNext = Node(null, "ButtonNext");
            garden.sucsessParticles = Hidden("Particles");
            garden.targetsHolder = Node(null, "TargetsHolder").transform;
            garden.decorationsGlow = Hidden("Glow").transform;
            garden.decorationsButtonsHolder = Hidden("DecorationButtons").transform;
            garden.decorationsHolder = Node(null, "Decorations").transform;
            Transform groups = Node(garden.decorationsButtonsHolder, "Tabs").transform.parent;
            for (int group = 0; group < 8; group++)
            {
                // There are eight groups, each with a decoration whose Button starts disabled.
                // Each group also has two item buttons whose icon sprite is named group-item; for
                // example, 5-1 is group 5, item 1.
                Node(garden.decorationsHolder, "Decoration" + group, typeof(Image), typeof(Button)).GetComponent<Button>().enabled = false;
                for (int i = 0; i < 2; i++)
                {
                    Transform item = Node(groups, "Items/Groups/Group" + group + "/Item" + i + "/Bg").transform.parent;
                    Add<Image>(item, "Icon").sprite = new Sprite { name = group + "-" + i };
                    Node(item, "ItemCheck/Mark");
                    Node(item, "LockedItem");
                }
            }
            // The first phase has two items and the second has one. The tags Left and Right match
            // the direction names in the animator states checked later.
            garden.gamePhases = new[] { 2, 1 }.Select((items, i) => Phase(Node(null, "Phases").transform, "Phase" + i, "ItemsHolder", items, garden.ItemDoneInPhase)).ToArray();
            garden.gamePhases[0].tag = "Left";
            garden.gamePhases[1].tag = "Right";
        };
        LevelGardenDecorationManager Visit()
        {
            Application.LoadLevel("07_GardenDecoration");
            EngineHost.Run(0.1f);
            return Find<LevelGardenDecorationManager>("LevelGardenDecorationManager");
        }
        LevelGardenDecorationManager manager = Visit();
        Assert.False(manager.buttonNext.activeSelf);
        // TrashIndicators(true) must show the Rotten child of phase 0's second item, and
        // TrashIndicators(false) must hide it again.
        manager.TrashIndicators(true);
        Assert.True(manager.gamePhases[0].Find("ItemsHolder/Item1/Rotten").gameObject.activeSelf);
        manager.TrashIndicators(false);
        Assert.False(manager.gamePhases[0].Find("ItemsHolder/Item1/Rotten").gameObject.activeSelf);

        Play(manager.gamePhases[0], 0.6f);
        // 0.6 seconds after phase 0 ends, it must be departing left while phase 1 arrives from the
        // right. After another 0.9 seconds phase 0 must be inactive.
        Assert.True(manager.gamePhases[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PhaseDepartToLeft"));
        Assert.True(manager.gamePhases[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PhaseArriveFromRight"));
        EngineHost.Run(0.9f);
        Assert.False(manager.gamePhases[0].gameObject.activeSelf);
        Play(manager.gamePhases[1], 0.6f);
        Assert.True(manager.buttonNext.activeSelf && manager.sucsessParticles.activeSelf && manager.decorationsGlow.gameObject.activeSelf);
        // Finishing the last phase must reveal buttonNext, the particles and the glow, and enable
        // the Button on decoration 5.
        Assert.True(manager.decorationsHolder.GetChild(5).GetComponent<Button>().enabled);

        // ChangeFlower2(1) must put sprite 5-1 on decoration 5, unlock group 5's second item and
        // move the check mark from item 0 to item 1.
        manager.ChangeFlower2(1);
        Transform flowers = manager.decorationsButtonsHolder.Find("Items/Groups/Group5");
        Assert.Equal("5-1", manager.decorationsHolder.GetChild(5).GetComponent<Image>().sprite.name);
        Assert.False(flowers.Find("Item1/LockedItem").gameObject.activeSelf);
        Assert.True(flowers.Find("Item1/ItemCheck/Mark").gameObject.activeSelf);
        Assert.False(flowers.Find("Item0/ItemCheck/Mark").gameObject.activeSelf);

        // Visits two and three must open straight in decoration mode, with the phases' root hidden
        // and the chosen flower kept. The fourth visit must show the cleaning phases again, with
        // buttonNext hidden.
        for (int visit = 2; visit <= 3; visit++)
        {
            manager = Visit();
            Assert.True(manager.buttonNext.activeSelf);
            Assert.True(manager.decorationsButtonsHolder.gameObject.activeSelf);
            Assert.False(manager.gamePhases[0].parent.gameObject.activeSelf);
            Assert.Equal("5-1", manager.decorationsHolder.GetChild(5).GetComponent<Image>().sprite.name);
        }
        manager = Visit();
        Assert.False(manager.buttonNext.activeSelf);
        Assert.True(manager.gamePhases[0].gameObject.activeInHierarchy);
    }
}
