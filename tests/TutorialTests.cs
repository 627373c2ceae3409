// Issues 9 and 18, the tutorials: "PlayerTutorials" (PlayerTutorialsController) loads each step prefab from Resources, built by
// BattleScene as the prefab holds it (the step's TutorialsBase on its root, a panel as child 0 with the TutorialsUIController,
// its typing words and the mask button), masks the rest of the UI and moves on as each step ends; the steps' helpers act on
// the battle. The new player's tutorial runs from state 1 to 49 through the map, both tutorial battles and the equipment screen.
using UnityEngine;
using UnityHost;
using Object = UnityEngine.Object;
using Xunit;
using static TestScene;
using static BattleScene;

public class TutorialTests
{
	static WeaponConfiguration.ShopItem decoy { get { return cfg.zombieAttractTarget; } }

	static void Fresh(int state)
	{
		NewGame();
		pc.tutorialsState = state;
		Host.errors.Clear(); // a new player's data logs "RESET" as it loads
	}
	/// <summary>
	/// Read from the stored JSON, so an assertion checks what was saved and not the state held in
	/// memory.
	/// </summary>
	static PlayerConfiguration Saved() { return LitJson.JsonMapper.ToObject<PlayerConfiguration>(PlayerPrefs.GetString("PlayerConfigurationKey")); }

	// The battle with a story that waits.
	static SnipUIManager Battle()
	{
		SFSM_Sniper_Zombie story = Story("killAll", SFSM_Sniper_Zombie.StoryType.Normal, SFSM_Sniper_Zombie.StoryEnemyType.Player, new GameObject[0]);
		// A 9999 s first state keeps the story from spawning, so the tutorial runs on a quiet
		// battle.
		story.stateList[0].deltaTime = 9999;
		return Street(story).snipUIManager;
	}
	static GameObject Shown(string step) { return GameObject.Find("PlayerTutorials/Anchor/" + step + "(Clone)"); }
	static string Words(string step) { return Shown(step).GetComponentInChildren<UILabel>().text; }
	// A tap as NGUI sends it: press, release, click.
	static void Tap(GameObject g)
	{
		MapScene.Click(g);
		Host.Frame();
	}
	static void Tap(string path) { Tap(GameObject.Find(path)); }
	static void TapMask(string step) { Tap(Shown(step).transform.Find("Panel/Mask").gameObject); }
	// A finger dragged across the view outside the HUD.
	static void Drag()
	{
		// The finger moves 30 across in one frame and is lifted in the next.
		Host.SetTouches(new Touch { fingerId = 1, position = new Vector2(400f, 300f), deltaPosition = new Vector2(30f, 0f), phase = TouchPhase.Moved });
		Host.Frame();
		Host.SetTouches();
		Host.Frame();
	}
	static int Mask(string camera) { return GameObject.Find(camera).GetComponent<UICamera>().eventReceiverMask; }
	// A finger on the pause menu's sensitivity slider at a value, seen through the tutorial's camera (the step lifts the
	// slider into its panel), and let go.
	static void Slide(float value)
	{
		UISlider slider = GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>().sensitivitySlider;
		TestScene.Slide(slider, GameObject.Find("PlayerTutorials/Camera").GetComponent<Camera>(), value);
		Host.Frame();
	}
	// The fight: each zombie shot in the head as it comes until the score screen shows, whose close goes to the map.
	static void Win()
	{
		// The fight is capped at 60 rounds of 0.5 s, so 30 s of play, and only live zombies are
		// shot.
		for (int i = 0; i < 60 && GameObject.Find("Score") == null; i++)
		{
			foreach (GameObject z in GameObject.FindGameObjectsWithTag("Zombie"))
				if (z.GetComponent<FSMZombieAI>().isLive) Hit(z.GetComponent<FSMZombieAI>(), "head", 1000);
			Host.RunSeconds(0.5f);
		}
		Tap("Score/Close");
		Host.RunSeconds(1f);
		Assert.Equal(MapScene.Name, Application.loadedLevelName);
	}

	// Job 1: a new player's whole tutorial, each step saved as it ends: on the map and into the first battle, a step
	// lifts its trigger above the mask and takes only it, with or without the trigger's own message; the map then offers
	// the second mission, whose battle hurts the player, gives a decoy and opens the pause menu for the sensitivity with
	// the look locked; then the equipment screen's grenade slot and, back on the map, the last words.
	[Fact]
	public void ANewPlayerPlaysTheWholeTutorialThroughBothBattlesAndTheEquipmentScreenSavingEachStep()
	{
		Fresh(1);
		MapScene.Open();
		Host.RunFrames(2);
		string m1 = gs.wordManager.GetWord("m1"), m2 = gs.wordManager.GetWord("m2");
		// The words type out, so at first they show only the start of m1.
		Assert.StartsWith(Words("Tutorials_1"), m1);
		Assert.NotEqual(m1, Words("Tutorials_1"));
		// The first tap finishes the words. Only the next one moves the step on.
		TapMask("Tutorials_1");
		Assert.Equal(m1, Words("Tutorials_1"));
		TapMask("Tutorials_1");
		Host.RunSeconds(3f);
		Assert.Equal(m2, Words("Tutorials_1"));
		// The step ends only on the tap after m2, and the state is saved as it ends.
		Assert.Equal(1, pc.tutorialsState);
		TapMask("Tutorials_1");
		Assert.Equal(2, Saved().tutorialsState);
		Host.RunFrames(3);
		Assert.Null(Shown("Tutorials_1"));

		GameObject mission = GameObject.Find("Tutorials_Story_0");
		Assert.Equal(LayerMask.NameToLayer("Tutorials"), mission.layer);
		// While a trigger is lifted to the Tutorials layer, a tap on the mask does nothing.
		TapMask("Tutorials_2");
		Assert.Equal(2, pc.tutorialsState);
		Tap(mission);
		Assert.Equal(3, Saved().tutorialsState);
		// Once its tap is taken, the trigger goes back to layer 0.
		Assert.Equal(0, mission.layer);
		Host.RunSeconds(0.5f);
		Tap("MissionInfo_C/Start");
		Assert.Equal(4, Saved().tutorialsState);
		Host.RunFrames(5);
		Assert.Equal(Name, Application.loadedLevelName);
		// While a step shows, the UI camera takes no input and the tutorial camera takes every
		// layer.
		Assert.Equal(0, Mask("UI Root/Camera"));
		Assert.Equal(-1, Mask("PlayerTutorials/Camera"));
		TapMask("Tutorials_4");
		TapMask("Tutorials_4");
		Assert.Equal(5, Saved().tutorialsState);
		Host.RunSeconds(0.5f);

		GameObject fire = GameObject.Find("fireBtn");
		UIButtonMessage shoot = fire.GetComponent<UIButtonMessage>();
		Assert.Equal(LayerMask.NameToLayer("Tutorials"), fire.layer);
		// The fire button's own message is off until the step takes the tap. It is then turned on
		// and the button goes to layer 8.
		Assert.False(shoot.enabled);
		Tap(fire);
		Assert.Equal(6, Saved().tutorialsState);
		Assert.True(shoot.enabled);
		Assert.Equal(8, fire.layer);
		// The second UIButtonMessage was added by the step and stays on the button.
		Assert.Equal(2, fire.GetComponents<UIButtonMessage>().Length);
		Assert.Equal("30/", GameObject.Find("ammoLabel").GetComponent<UILabel>().text);
		Host.RunSeconds(0.5f);
		SnipUIManager ui = GameObject.Find("SnipUIManager").GetComponent<SnipUIManager>();
		Assert.True(ui.aimWeaponHelperRight.activeSelf);
		Tap("aimBtn");
		Assert.Equal(7, Saved().tutorialsState);
		Assert.False(ui.aimWeaponHelperRight.activeSelf);
		Host.RunSeconds(0.5f);
		TapMask("Tutorials_7");
		TapMask("Tutorials_7");
		// The step at 7 ends by saving 16.
		Assert.Equal(16, Saved().tutorialsState);
		// Once the step is done, the UI camera takes layer 8 again.
		Assert.Equal(1 << 8, Mask("UI Root/Camera"));
		Win();

		Assert.Null(GameObject.Find("Tutorials_Story_0"));
		Tap("Tutorials_Story_1");
		Assert.Equal(17, Saved().tutorialsState);
		Host.RunSeconds(0.5f);
		Assert.Same(gs.staticMissionContent.missions[1], GameObject.Find("MissionInfo_C").GetComponent<MissionInfoController>().mission);
		Tap("MissionInfo_C/Start");
		Assert.Equal(18, Saved().tutorialsState);
		Host.RunFrames(5);
		ui = GameObject.Find("SnipUIManager").GetComponent<SnipUIManager>();
		// The second battle starts the player at 20 of 100 hp, which the health slider shows as
		// 0.2.
		Assert.Equal(20f, GameObject.Find("FPS Player").GetComponent<FPSPlayer>().hitPoints);
		Assert.Equal(0.2f, ui.healthSlider.sliderValue);
		Transform look = GameObject.Find("FPS Camera").transform;
		Quaternion before = look.rotation;
		Drag();
		// Look is locked while the step shows, so a drag leaves the camera as it was.
		Assert.Equal(before, look.rotation);
		TapMask("Tutorials_18");
		TapMask("Tutorials_18");
		Host.RunSeconds(2.5f);
		Assert.Equal(19, Saved().tutorialsState);
		// The step puts one decoy in the saved pack.
		Assert.Equal(1, System.Array.Find(LitJson.JsonMapper.ToObject<UserPack>(PlayerPrefs.GetString("UserPackKey")).pack, i => i.id == decoy.id).num);
		Assert.True(ui.zombieAttractHelper.activeSelf);
		Assert.Same(decoy, ui.itemSlots[0].item);
		Tap("slot0");
		Assert.Equal(24, Saved().tutorialsState);
		Assert.NotNull(Object.FindObjectOfType(typeof(ZombieAttractTarget)));
		Host.RunSeconds(0.5f);
		TapMask("Tutorials_24");
		TapMask("Tutorials_24");
		Assert.Equal(25, Saved().tutorialsState);
		Host.RunSeconds(0.5f);
		Slide(0.3f);
		// A slide that doesn't reach what the step waits for only sets the sensitivity and keeps
		// the state.
		Assert.Equal(0.3, pc.sensitivity, 3);
		Assert.Equal(25, pc.tutorialsState);
		Slide(0.8f);
		Assert.Equal(26, Saved().tutorialsState);
		Assert.Equal(0.5, pc.sensitivity);
		Host.RunSeconds(0.5f);
		// Look stays locked until the pause menu closes.
		Assert.Equal(before, look.rotation);
		Tap("PauseUI_C/Close");
		Assert.Equal(28, Saved().tutorialsState);
		Assert.Equal(1 << 8, Mask("UI Root/Camera"));
		Drag();
		Assert.NotEqual(before, look.rotation);
		Win();

		Assert.NotNull(Shown("Tutorials_28"));
		Tap("BottomPanel/EquipBtn");
		Assert.Equal(29, Saved().tutorialsState);
		Host.RunSeconds(1f);
		Assert.Equal("Equip", Application.loadedLevelName);
		Tap("grenadeSlot");
		Assert.Equal(30, Saved().tutorialsState);
		Assert.NotNull(GameObject.Find("ItemCell_0_normalGrenade"));
		Host.RunSeconds(0.5f);
		Tap("TopBar/Back");
		// Back from the equipment screen, the state jumps from 30 to 48.
		Assert.Equal(48, Saved().tutorialsState);
		Host.RunSeconds(1f);
		Assert.Equal(MapScene.Name, Application.loadedLevelName);
		TapMask("Tutorials_48");
		TapMask("Tutorials_48");
		Assert.Equal(49, Saved().tutorialsState);
		Assert.True(gs.isTutorialsOver);
		// Only exceptions are checked, because loading a new player's data logs errors of its own.
		Assert.DoesNotContain(Host.errors, e => e.Contains("Exception"));
	}

	// A new start within the second part goes back to its checkpoint, 15, whose map offers the first mission: the step
	// shows the second one's info instead.
	[Fact]
	public void ANewStartInTheSecondPartGoesBackTo15WhoseStepShowsTheSecondMission()
	{
		Fresh(1);
		pc.tutorialsState = 20;
		gs.save();
		// A saved state inside the second part reloads as its checkpoint, 15.
		Assert.Equal(15, Reload().playerConfiguration.tutorialsState);
		MapScene.Open();
		Host.RunFrames(2);
		Assert.NotNull(GameObject.Find("Tutorials_Story_0"));
		TapMask("Tutorials_15");
		TapMask("Tutorials_15");
		// The step at 15 ends by saving 17, because it has already shown the second mission's
		// info.
		Assert.Equal(17, Saved().tutorialsState);
		Assert.Same(gs.staticMissionContent.missions[1], GameObject.Find("MissionInfo_C").GetComponent<MissionInfoController>().mission);
		Host.RunSeconds(0.5f);
		Assert.NotNull(Shown("Tutorials_17"));
		Assert.DoesNotContain(Host.errors, e => e.Contains("Exception"));
	}

	// Job 3
	[Fact]
	public void TheScopeTutorialRunsInEndlessAndTheChristmasOneInItsEventEachEndingWithItsFlagSaved()
	{
		Fresh(49);
		EndlessSniperController player = EndlessScene.Endless(EndlessScene.Spots);
		EndlessSniperCameraController look = player.GetComponent<EndlessSniperCameraController>();
		GameObject sfsm = player.endlessSniperSFSM.gameObject;
		Host.RunFrames(3);
		// Until the step ends, look is off and the endless story's machine is inactive.
		Assert.False(look.enabled);
		Assert.False(sfsm.activeSelf);
		TapMask("Tutorials_Endless_1");
		TapMask("Tutorials_Endless_1");
		Host.RunSeconds(0.5f);
		Assert.True(look.enabled);
		Tap(GameObject.Find("FireBtn"));
		// The fire tap sets the scope flag but leaves tutorialsState at 49.
		Assert.True(Saved().isNotNewToScopeMode);
		Assert.Equal(49, Saved().tutorialsState);
		Assert.True(sfsm.activeSelf);
		// Afterwards the UI camera takes only the NGUI layer, and the tutorial camera takes none.
		Assert.Equal(1 << LayerMask.NameToLayer("NGUI"), Mask("EndlessSniperUIManager/UI Camera"));
		Assert.Equal(0, Mask("PlayerTutorials/Camera"));
		Assert.DoesNotContain(Host.errors, e => e.Contains("Exception"));

		// the map in season: the Christmas tutorial's first step shows once, its last one takes the Christmas button
		Fresh(49);
		// With this much experience and the season on, the map starts the Christmas tutorial.
		pc.experience = 1000;
		gs.isChris = true;
		MapScene.Open();
		Host.RunFrames(2);
		// Only one step at a time is shown under the anchor.
		Assert.Equal(1, GameObject.Find("PlayerTutorials/Anchor").transform.childCount);
		foreach (string step in new[] { "Chris_Tutorials_1", "Chris_Tutorials_2" })
		{
			TapMask(step);
			TapMask(step);
			Host.RunSeconds(0.5f);
		}
		// The two steps take chrisTutorialsState to 3, and the tap on the Christmas button takes
		// it to 4.
		Assert.Equal(3, Saved().chrisTutorialsState);
		Tap(GameObject.Find("chrisObject"));
		Assert.Equal(4, Saved().chrisTutorialsState);
		Assert.Equal(49, Saved().tutorialsState);
		Assert.DoesNotContain(Host.errors, e => e.Contains("Exception"));
	}

	// Job 4, and the conditions each tutorial starts in
	[Theory]
	[InlineData(49, "story", 0, 0, null)]
	[InlineData(0, "story", 0, 0, null)]
	[InlineData(48, "story", 0, 0, "Tutorials_48")]
	[InlineData(49, "story", 0, 7, "Tutorials_7")]
	[InlineData(49, "endless", 0, 0, "Tutorials_Endless_1")]
	[InlineData(49, "endless scoped", 0, 0, null)]
	[InlineData(49, "christmas", 1, 0, "Chris_Tutorials_1")]
	[InlineData(49, "christmas", 4, 0, null)]
	[InlineData(49, "christmas over", 2, 0, null)]
	[InlineData(49, "christmas forced", 0, 0, "Chris_Tutorials_2")]
	public void OutsideItsStatesTheControllerSwitchesItselfOffAndLeavesTheUiInput(int state, string scene, int chrisState, int debugIndex, string shown)
	{
		Fresh(state);
		pc.isNotNewToScopeMode = scene == "endless scoped";
		gs.isChris = scene != "christmas over";
		pc.chrisTutorialsState = chrisState;
		pc.grenade.itemId = gs.weaponConfiguration.normalGrenade.id;
		string camera = "UI Root/Camera";
		if (scene.StartsWith("endless")) { EndlessScene.Endless(EndlessScene.Spots); camera = "EndlessSniperUIManager/UI Camera"; }
		else Battle();
		PlayerTutorialsController tutorials = GameObject.Find("PlayerTutorials").GetComponent<PlayerTutorialsController>();
		tutorials.isChrisMode = scene.StartsWith("christmas");
		tutorials.debugIndex = debugIndex;
		tutorials.shouldLordChrisForce = scene == "christmas forced";
		Host.RunFrames(3);
		// With no step to show, the controller goes inactive and the UI camera takes every layer.
		// With a step, the UI camera takes none and the anchor holds just that step.
		Assert.Equal(shown != null, tutorials.gameObject.activeSelf);
		Assert.Equal(shown != null ? 0 : -1, Mask(camera));
		Assert.Equal(shown != null ? 1 : 0, tutorials.parent.childCount);
		if (shown != null) Assert.NotNull(Shown(shown));
		NoErrors();
	}

	// A step's words finish before a release counts, it ends once, fades its mask and goes; step 18 waits 2 s; a HUD
	// path that isn't there is logged and the step still runs (a step built here for it).
	[Fact]
	public void AStepFinishesItsWordsFirstEndsOnceAndFadesWhileStep18WaitsTwoSeconds()
	{
		Fresh(17);
		pc.grenade.itemId = gs.weaponConfiguration.normalGrenade.id;
		Battle();
		// The step's HUD path names nothing in the scene, so it is logged once and the step still
		// shows.
		TutorialsStateUniversallyController first = Step<TutorialsStateUniversallyController>("Tutorials_17", "Hold on!", "", true, "HUD/none");
		first.state = 17;
		first.isMaskEvent = first.shouldLoadNextState = true;
		Transform steps = GameObject.Find("PlayerTutorials/Anchor").transform;
		Host.RunFrames(4);
		Assert.Equal(new[] { "Cannot find gameobject:HUD/none" }, Host.errors);
		Host.errors.Clear();
		GameObject step = Shown("Tutorials_17");
		UIPanel mask = step.GetComponent<TutorialsBase>().controller.mask;
		// The mask starts at half alpha.
		Assert.Equal(0.5f, mask.renderer.material.GetFloat("_Alpha"));
		TapMask("Tutorials_17");
		Assert.Equal("Hold on!", Words("Tutorials_17"));
		Assert.Equal(17, pc.tutorialsState);
		// The third tap lands after the step has ended and must not end it again: the saved state
		// stays 18.
		TapMask("Tutorials_17");
		TapMask("Tutorials_17");
		Assert.Equal(18, Saved().tutorialsState);
		// The fade takes under 0.35 s, and the step is destroyed within 0.45 s, leaving only the
		// next step under the anchor.
		Host.RunSeconds(0.35f);
		Assert.Equal(0f, mask.alpha);
		Assert.Equal(0f, step.GetComponentInChildren<UIPanel>().alpha);
		Host.RunSeconds(0.1f);
		Assert.False(step);
		Assert.Equal(1, steps.childCount);

		TapMask("Tutorials_18");
		TapMask("Tutorials_18");
		// Step 18 waits 2 s after its last tap: it is still 18 at 1.8 s and 19 at 2 s.
		Host.RunSeconds(1.8f);
		Assert.Equal(18, pc.tutorialsState);
		Host.RunSeconds(0.2f);
		Assert.Equal(19, Saved().tutorialsState);
		Host.RunSeconds(0.5f);
		Assert.NotNull(Shown("Tutorials_19"));
		Assert.Equal(1, steps.childCount);
		NoErrors();
	}

	[Fact]
	public void TheDecoyStepGivesNoDecoyWhenThePackHasSome()
	{
		Fresh(19);
		pc.grenade.itemId = gs.weaponConfiguration.normalGrenade.id;
		gs.rewardItems(decoy, 3);
		SnipUIManager ui = Battle();
		Host.RunSeconds(0.3f);
		// With decoys already in the pack, the step adds none but still shows its helper.
		Assert.Equal(3, gs.getPackItemNum(decoy.id));
		Assert.True(ui.zombieAttractHelper.activeSelf);
		NoErrors();
	}

	// A mask helper given its anchor, with no path, keeps to it (issue 24: 22).
	[Fact]
	public void AMaskHelperGivenItsAnchorKeepsToIt()
	{
		Fresh(49);
		Host.sceneBuilder = scene => ShopScenes.Build(scene);
		LevelController.GetInstance().loadLevel("Equip");
		Host.Frame();
		GameObject slot = GameObject.Find("grenadeSlot");
		// The slot is moved away from where it was built, so the test proves the helper follows
		// the anchor.
		slot.transform.localPosition = new Vector3(300f, 200f, 0f);
		MaskHelper helper = Go("maskHelper").AddComponent<MaskHelper>();
		helper.anchor = slot;
		Host.Frame();
		Assert.Equal(slot.transform.position.x, helper.transform.position.x, 5);
		NoErrors();
	}
}
