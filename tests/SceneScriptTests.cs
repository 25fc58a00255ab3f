/*
 * Builds small scenes by hand from Node and Add objects, then uses reflection to set and read
 * fields whose names follow the horse part names. EngineHost frames and timed runs drive the
 * scripts, and the tests check state, animator states, text, sprites and URLs. It covers dress-up,
 * the tutorial character, the fake loading screen, animation-event hooks, rich-text string
 * helpers, the vivid image's mesh and the dual native ad.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Dress-up, the tutorial character, the fake loading screen, animation events and the small helpers.
/// </summary>
public class SceneScriptTests : GameTest
{
    /// <summary>
    /// The five horse parts. Reflection turns each name into field and method names such as
    /// "saddleObj", "categorySaddleAnimator", "ChangeSaddle" and "currentSaddle".
    /// </summary>
    static readonly string[] Parts = { "Reins", "Saddle", "Tail", "SaddleBlanket", "Mane" };

    /// <summary>
    /// Reads a public instance field by name.
    /// </summary>
    static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name).GetValue(owner);
    }

    /// <summary>
    /// Finds the check mark of one item in a part's category panel.
    /// </summary>
    static Transform Mark(DressUpLogic logic, string part, int item)
    {
        return ((Animator)Field(logic, "category" + part + "Animator")).transform.Find("Panel/Scroll/Buttons/Item" + item + "/Body/ItemCheckBg/Mark");
    }

    [Fact]
    public void Dress_up_dresses_the_horse_from_horse_care_one_category_at_a_time()
    {
        SoundManager sound = Scenes.Sound();
        var data = ScriptableObject.CreateInstance<Data_DressUpContent>();
        // Each sprite array gets two sprites named after the field plus 0 or 1, for example
        // "manes0" and "manes1".
        foreach (FieldInfo field in typeof(Data_DressUpContent).GetFields())
        {
            field.SetValue(data, new[] { new Sprite { name = field.Name + "0" }, new Sprite { name = field.Name + "1" } });
        }
        DressUpLogic logic = Add<DressUpLogic>(null, "DressUp");
        logic.characterHolder = logic.transform;
        Node(logic.transform, "Shadow");
        // Two horses are registered as prefabs so that the dress-up logic can create a copy of one
        // of them.
        logic.horses = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            CharacterSetUp horse = Add<CharacterSetUp>(null, "Horse" + i);
            horse.dressUpData = data;
            foreach (string part in Parts)
            {
                typeof(CharacterSetUp).GetField(char.ToLower(part[0]) + part.Substring(1) + "Obj").SetValue(horse, Node(horse.transform, part, typeof(Image), typeof(Animator)).GetComponent<Image>());
            }
            EngineHost.Prefab(logic.horses[i] = horse.gameObject);
        }
        // Sprite names mark which category button is selected.
        logic.selectedCategory = new Sprite { name = "Selected" };
        logic.deselectedCategory = new Sprite { name = "Deselected" };
        foreach (string part in Parts)
        {
            typeof(DressUpLogic).GetField("category" + part + "Button").SetValue(logic, Node(null, "Button" + part, typeof(Image)));
            Animator category = Add<Animator>(null, "Category" + part);
            typeof(DressUpLogic).GetField("category" + part + "Animator").SetValue(logic, category);
            Node(category.transform, "Panel/Scroll/Buttons/Item0/Body/ItemCheckBg/Mark");
            Node(category.transform, "Panel/Scroll/Buttons/Item1/Body/ItemCheckBg/Mark");
        }
        // Horse index 1 picks the second prefab, so the copy is expected to be named
        // "Horse1(Clone)".
        GlobalVariables.instantiatedHorseIndex = 1;
        GlobalVariables.currentMane = 1;
        EngineHost.Run(0.1f);

        // The copy is expected as the first child of the holder.
        CharacterSetUp pony = logic.transform.GetChild(0).GetComponent<CharacterSetUp>();
        Assert.Equal("Horse1(Clone)", pony.name);
        Assert.Equal("manes0", pony.maneObj.sprite.name);
        Assert.Equal("Selected", logic.categorySaddleButton.GetComponent<Image>().sprite.name);
        Assert.True(logic.categorySaddleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Arive"));
        foreach (string part in Parts)
        {
            Assert.True(Mark(logic, part, 0).gameObject.activeSelf && !Mark(logic, part, 1).gameObject.activeSelf);
            // Choosing item 1 for a part should change that part's sprite, play "ChangeItem", move
            // the check mark and store 1 in the part's global.
            typeof(DressUpLogic).GetMethod("Change" + part).Invoke(logic, new object[] { 1 });
            Image image = (Image)Field(pony, char.ToLower(part[0]) + part.Substring(1) + "Obj");
            Assert.EndsWith("1", image.sprite.name);
            Assert.True(image.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ChangeItem"));
            Assert.True(Mark(logic, part, 1).gameObject.activeSelf && !Mark(logic, part, 0).gameObject.activeSelf);
            Assert.Equal(1, typeof(GlobalVariables).GetField("current" + part).GetValue(null));
        }
        Assert.True(sound.changeClothes.isPlaying);

        // Switching to tails deselects the saddle category and plays its "Depart" animation while
        // the tail category plays "Arive".
        logic.ShowTails();
        Assert.Equal("Deselected", logic.categorySaddleButton.GetComponent<Image>().sprite.name);
        Assert.True(logic.categorySaddleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Depart"));
        Assert.True(logic.categoryTailAnimator.GetCurrentAnimatorStateInfo(0).IsName("Arive"));
        // The reset shows its effect between 0.4 and 0.6 seconds later. It sets the tail global to
        // 0 but leaves the tail sprite as "tails1".
        logic.ResetDressUpOnly();
        EngineHost.Run(0.4f);
        Assert.Equal(1, GlobalVariables.currentTail);
        EngineHost.Run(0.2f);
        Assert.Equal(0, GlobalVariables.currentTail);
        Assert.Equal("tails1", pony.tailObj.sprite.name);
    }

    [Fact]
    public void The_tutorial_character_appears_talks_through_its_lines_and_leaves()
    {
        CharacterTutorial tutorial = Scenes.Canvas().characterTutorial;
        GameObject character = tutorial.transform.GetChild(0).gameObject;
        // At 0.8 seconds the first line is fully visible and neither the click button nor the
        // continue button is usable yet.
        EngineHost.Run(0.8f);
        Assert.Equal(tutorial.textPool[0], tutorial.characterText.text);
        Assert.Equal(1f, tutorial.characterText.color.a);
        Assert.True(character.activeSelf);
        Assert.False(tutorial.GetComponent<Button>().enabled || tutorial.continueButtonHolder.activeSelf);
        // By 1.8 seconds clicking is enabled and animator layer 1 is at full weight; by 3.8
        // seconds its weight is back to 0.
        EngineHost.Run(1);
        Assert.True(tutorial.GetComponent<Button>().enabled);
        Assert.Equal(1f, tutorial.characterAnimator.GetLayerWeight(1));
        EngineHost.Run(2);
        Assert.Equal(0f, tutorial.characterAnimator.GetLayerWeight(1));

        // A click moves to the second line after 0.5 seconds, disables further clicks and shows
        // the continue button.
        EngineHost.Click(tutorial.gameObject);
        EngineHost.Run(0.5f);
        Assert.Equal(tutorial.textPool[1], tutorial.characterText.text);
        Assert.False(tutorial.GetComponent<Button>().interactable);
        Assert.True(tutorial.continueButtonHolder.activeSelf);
        // Continuing plays the departure animation; the character turns off between 0.9 and 1.1
        // seconds later and its collider is disabled.
        EngineHost.Click(tutorial.continueButtonHolder);
        Assert.True(tutorial.characterAnimator.GetCurrentAnimatorStateInfo(0).IsName("MermaidDepart"));
        EngineHost.Run(0.9f);
        Assert.True(character.activeSelf);
        EngineHost.Run(0.2f);

        Assert.False(character.activeSelf);
        Assert.False(tutorial.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void A_randomized_tutorial_shows_one_of_its_lines()
    {
        CharacterTutorial tutorial = Scenes.Canvas().characterTutorial;
        // With randomizing on, the first line may be any line from the pool.
        tutorial.randomizeText = true;
        EngineHost.Frame();

        Assert.Contains(tutorial.characterText.text, tutorial.textPool);
    }

    [Fact]
    public void The_fake_loading_screen_covers_a_pause_and_follows_the_camera()
    {
        FakeLoading fake = Add<FakeLoading>(null, "FakeLoading");
        GameObject screen = Node(fake.transform, "Screen/Image").transform.parent.gameObject;
        Node(screen.transform, "Text");
        screen.SetActive(false);
        // A pause before the fake loading has been asked for does not show the screen.
        EngineHost.Frame();
        EngineHost.Pause(true);
        Assert.False(screen.activeSelf);

        // Once it has been asked for, a pause shows the screen and sets the static active flag.
        // Both clear by 2.1 seconds.
        fake.SetShowFakeLoading("");
        EngineHost.Pause(true);
        Assert.True(screen.activeSelf && FakeLoading.fakeLoadingCurrentlyActive);
        EngineHost.Run(2.1f);
        Assert.False(screen.activeSelf || FakeLoading.fakeLoadingCurrentlyActive);

        // With the time scale at 0, a pause still shows the screen for between 1.9 and 2.1
        // seconds.
        Time.timeScale = 0;
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        EngineHost.Run(1.9f);
        Assert.True(screen.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(screen.activeSelf);
        Time.timeScale = 1;

        fake.ActivateFakeLoading(true);
        // The string "1.5" sets a 1.5-second showing: the screen is on at 1.4 seconds and off at
        // 1.6 seconds.
        fake.SetShowFakeLoading("1.5");
        EngineHost.Run(1.4f);
        Assert.True(screen.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(screen.activeSelf);
        // With an empty string after activation, the screen is not shown right away.
        fake.ActivateFakeLoading(true);
        fake.SetShowFakeLoading("");
        Assert.False(screen.activeSelf);

        // A new scene whose main camera sits at z -10. The screen's two children should move to z
        // -9, one unit in front of the camera.
        EngineHost.Scenes["Next"] = () =>
        {
            GameObject camera = Node(null, "Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
        };
        Application.LoadLevel("Next");
        EngineHost.Frame();
        Assert.Equal(-9f, screen.transform.GetChild(0).position.z);
        Assert.Equal(-9f, screen.transform.GetChild(1).position.z);
    }

    [Fact]
    public void Animation_events_reach_the_objects_and_sounds_they_name()
    {
        MenuManager menu = Scenes.Canvas();
        SoundManager sound = Scenes.Sound();
        // The thermometer pop-up is placed under the menu's "PopUps" child, where
        // ShowThermometersPopUp is expected to find it.
        GameObject thermometers = Node(menu.transform, "PopUps/PopUpThermometers", typeof(Animator), typeof(Menu));
        AnimEvents events = Add<AnimEvents>(Node(null, "Sorting", typeof(Canvas)).transform, "Car");
        Add<Animator>(events.transform, "Body");
        events.thermometerText = Add<Text>(events.transform, "Thermometer");
        Add<Animator>(events.transform, "ButtonSound/Notes").enabled = false;
        LevelPigDoctorManager doctor = Add<LevelPigDoctorManager>(null, "LevelPigDoctorManager");
        // The pig-doctor manager has one game phase, and the sirup item sits under its "Items"
        // child.
        doctor.gamePhases = new[] { Node(null, "Phase0/Tools").transform.parent };
        ItemDrag sirup = Item(Node(doctor.gamePhases[0], "Items").transform, "ItemSirup", Vector3.zero);
        int sirupDone = 0;
        // Counts how many times the item reports itself done.
        sirup.itemDone.AddListener(() => sirupDone++);
        EngineHost.Frame();

        // The first call should set the value to 35.7 and show it as "35.7".
        events.AddValueToThemometer();
        Assert.Equal(35.7, events.thermometerValue, 6);
        Assert.Equal("35.7", events.thermometerText.text);
        // Sorting is overridden on the parent canvas, with order 2.
        events.SetOrderInLayer();
        Assert.True(events.transform.parent.GetComponent<Canvas>().overrideSorting);
        Assert.Equal(2, events.transform.parent.GetComponent<Canvas>().sortingOrder);
        // These hooks switch the first child's animator off and on.
        events.CarTurnOff();
        Assert.False(events.transform.GetChild(0).GetComponent<Animator>().enabled);
        events.CarTurnOn();
        Assert.True(events.transform.GetChild(0).GetComponent<Animator>().enabled);
        events.EnableNotesAnimator();
        Assert.True(events.transform.Find("ButtonSound/Notes").GetComponent<Animator>().enabled);
        events.ShowThermometersPopUp();
        Assert.True(thermometers.GetComponent<Menu>().IsOpen);
        // Finishing the sirup item should raise its done event exactly once.
        events.FinishSirupItem();
        Assert.Equal(1, sirupDone);

        // Passing false plays no click sound.
        events.PlayButtonClickSound(false);
        Assert.False(sound.buttonClick.isPlaying);
        events.PlayButtonClickSound(true);
        events.PlayChangeClothesSound();
        events.PlayPlasterAndClockSound();
        events.PlayCremeSound();
        events.PlaySpraySound();
        events.PlayScissorsSound();
        events.PlaySound("itemBroom");
        // Each named hook, and PlaySound by name, starts its own source.
        Assert.All(new[] { sound.buttonClick, sound.changeClothes, sound.plaster, sound.smallClock, sound.itemCreme, sound.itemSpray, sound.itemScissors, sound.itemBroom }, source => Assert.True(source.isPlaying));

        GameObjectEvents leaf = Node(null, "Bubble/Pop").AddComponent<GameObjectEvents>();
        GameObjectEvents other = Node(null, "Star").AddComponent<GameObjectEvents>();
        // Destroying "Bubble" through its child takes effect only at the end of the frame, so it
        // is still there until the next frame runs.
        leaf.DestroyParentGameObject();
        other.DestroyGameObject();
        Assert.NotNull(GameObject.Find("Bubble"));
        EngineHost.Frame();
        Assert.Null(GameObject.Find("Bubble"));
        Assert.Null(GameObject.Find("Star"));
    }

    [Fact]
    public void Rich_text_helpers_wrap_their_tags()
    {
        // The last helper called gives the outermost tag.
        Assert.Equal("<b><color=red>hi</color></b>", "hi".Colored(Colors.red).Bold());
        Assert.Equal("<i><size=12><color=#00ff00>hi</color></size></i>", "hi".Colored("#00ff00").Sized(12).Italics());
    }

    [Fact]
    public void A_vivid_image_gives_every_vertex_its_tint_settings()
    {
        CustomImageVividTest image = Add<CustomImageVividTest>(null, "Vivid");
        image.treshold = 0.3f;

        // Builds the mesh the image would produce for a plain quad, which gives four vertices.
        var vertices = EngineHost.PopulateMesh(image);

        Assert.Equal(4, vertices.Count);
        // Every vertex's tangent carries the threshold in x, with fixed values in the other three
        // components.
        Assert.All(vertices, vertex => Assert.Equal(new Vector4(0.3f, 0.4f, 0.5f, 0f), vertex.tangent));
    }

    [Fact]
    public void The_dual_ad_opens_its_page()
    {
        NativeAdBase nativeAd = Add<NativeAdBase>(null, "NativeAd");
        nativeAd.dualAdUrl = "https://example.com/dual";

        // The host records exactly one opened URL, the dual ad's own.
        nativeAd.OpenDualAd();

        Assert.Equal(new[] { "https://example.com/dual" }, EngineHost.OpenedUrls);
    }
}
