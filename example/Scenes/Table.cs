/*
 * Builds the table hub scene in code. Scene builds the quest scroll first, then the camera rig, UI
 * cameras and the table's props, and wires each button by object name and method name to a game
 * script; Book and Map come last. Book builds the menu pages far from the table and then moves
 * each page's contents to that page's place. Map builds ten map locations and the popups they
 * share. The static bookCover, which Book sets from the big book button, is the blocker that
 * PageBtn gives to each page button's Seen. Seen runs after each frame's updates and switches
 * renderers and button colliders from distance, viewer camera, blocker and fade; HideOnPress
 * switches a list of objects off.
 */
using System;
using System.Reflection;
using UnityEngine;

// The table hub ("BrokenTable"): camera and UI input, candle, purse, help scroll, book and its pages, map with
// nine areas and its popups, quest scroll, equipment screen and the ad and quit dialogs.
public static partial class Scenes
{
	static void BrokenTable()
	{
		TableBuild.Scene();
	}

	/// <summary>
	/// All state here is static, so bookCover keeps the value from the last Book call.
	/// </summary>
	static class TableBuild
	{
		// Object names of the nine area buttons = TableCamera's area methods, in TableCamera.locations order; without
		// "Button" they are the QuestLevel names.
		static readonly string[] areaButtons = { "CrowsLandingButton", "BurningSandsButton", "FrostWindPassButton", "TitanSpineButton",
			"DragonsHoldButton", "HavenWoodsButton", "HellsBogButton", "KrakensReachButton", "KingTombButton" };
		/// <summary>
		/// Display names in the same order as areaButtons. Map uses them as area labels and to name
		/// the area a location requires, so both arrays must keep the same order and a length of
		/// nine.
		/// </summary>
		static readonly string[] areaNames = { "Crow's Landing", "Burning Sands", "Frost Wind Pass", "Titan Spine", "Dragon's Hold",
			"Haven Wood", "Hell Bog", "Kraken Reach", "King Tomb" };

		/// <summary>
		/// Creates an empty marker object, places it in world space and returns its transform; the
		/// camera views, candle spots and dagger points are all such markers.
		/// </summary>
		static Transform Spot(string name, Vector3 position, Vector3 euler, GameObject parent = null)
		{
			Transform t = Build.Obj(name, parent).transform;
			t.position = position;
			t.eulerAngles = euler;
			return t;
		}

		// A button with a collider (the game switches some colliders off to refuse presses).
		static UIButton3D Btn(string name, GameObject parent, MonoBehaviour script, string method)
		{
			UIButton3D button = Build.Button(name, parent, script, method);
			button.gameObject.AddComponent<BoxCollider>();
			return button;
		}

		// Text or button on a book page: only drawn and tappable while its page lies on the book (Seen).
		static SpriteText PageText(string name, GameObject page, string text = "")
		{
			SpriteText t = Build.Text(name, page, text);
			t.gameObject.AddComponent<Seen>();
			return t;
		}

		/// <summary>
		/// Collider of the big book button, set in Book before any page button is made. While it is
		/// enabled, Seen keeps every page button's collider off. A page button made before Book
		/// sets it gets the previous value, or null on the first build.
		/// </summary>
		static Collider bookCover;

		static UIButton3D PageBtn(string name, GameObject page, MonoBehaviour script, string method)
		{
			UIButton3D b = Btn(name, page, script, method);
			b.gameObject.AddComponent<Seen>().blocker = bookCover;
			return b;
		}

		/// <summary>
		/// Returns a page with an empty content child, which the page takes as its interactive
		/// elements; the caller adds texts and buttons to that child. The page starts at 66666 on
		/// each axis. Its squared distance from the origin, 3 × 66666² ≈ 1.3e10, is far above
		/// Seen's 1e8 limit, so anything on the page stays hidden and untappable until the page is
		/// laid out nearer.
		/// </summary>
		static BookPage Page(string name, GameObject pages, out GameObject content)
		{
			BookPage page = Build.Obj<BookPage>(name, pages);
			content = Build.Obj(name + "Content", page.gameObject);
			page.interactiveElements = content.transform;
			page.transform.position = Vector3.one * 66666f;
			return page;
		}

		internal static void Scene()
		{
			// First, so that its Awake (SaveState.Initialize) runs before the others when no intro ran.
			QuestScrollObject();

			// Camera, UI input (UIManager on the camera: TableCamera.FinishedItween looks it up there) and FSM.
			GameObject rig = Build.Obj("TableRig");
			// The camera sits at the rig's origin with no rotation of its own, so the rig's height
			// of 10, its offset of 8 back and its 50° tilt give the camera its starting view.
			rig.transform.position = new Vector3(0f, 10f, -8f);
			rig.transform.eulerAngles = new Vector3(50f, 0f, 0f);
			GameObject camGo = Build.Obj("TableCamera", rig);
			camGo.tag = "MainCamera";
			camGo.transform.localPosition = Vector3.zero;
			camGo.transform.localEulerAngles = Vector3.zero;
			Camera cam = camGo.AddComponent<Camera>();
			UIManager ui = camGo.AddComponent<UIManager>();
			camGo.AddComponent<PlayMakerFSM>().On("StartFade", camGo, "EnterMapFade", 0.5f);
			TableCamera table = camGo.AddComponent<TableCamera>();
			// Depth 1 makes the HUD camera draw over cameras of lower depth; popups and dialogs
			// parented to hud are drawn by it.
			Camera hudCam = Build.Obj<Camera>("HUDCamera");
			hudCam.depth = 1f;
			GameObject hud = hudCam.gameObject;
			// The ad camera starts off, and the ad offer below is parented to it.
			Camera vungleCam = Build.Obj<Camera>("VungleCamera");
			vungleCam.enabled = false;
			// All three cameras are listed for UI input, but rays for the 3D buttons are cast from
			// the table camera.
			ui.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = cam }, new EZCameraSettings { camera = hudCam },
				new EZCameraSettings { camera = vungleCam } };
			ui.rayCamera = cam;
			table.vungleScreenCamera = vungleCam;
			table.minimumPosition = new Vector3(-4f, -3f, -3f);
			table.maximumPosition = new Vector3(4f, 3f, 3f);
			table.worldUnitsPerMousePixel = new Vector2(0.01f, 0.01f);
			table.turnMeOff = new Camera[0];
			// Fixed camera targets for the book, its left page, the inventory and the help scroll.
			// They have no parent, so their positions are world positions.
			table.bookView = Spot("BookView", new Vector3(-3f, 4f, -2f), new Vector3(80f, 0f, 0f));
			table.leftPageView = Spot("LeftPageView", new Vector3(-3.5f, 2.5f, -2f), new Vector3(85f, 0f, 0f));
			table.inventoryView = Spot("InventoryView", new Vector3(6f, 3f, -4f), new Vector3(30f, 0f, 0f));
			table.helpScrollView = Spot("HelpScrollView", new Vector3(0f, 3f, -3f), new Vector3(70f, 0f, 0f));

			// The table music starts at volume 0. Book receives the same source as tableMusic, so
			// both scripts act on one player.
			AudioSource music = Build.Audio(Build.Obj("MusicLoop"));
			music.clip.length = 120f;
			music.loop = true;
			music.volume = 0f;
			table.musicLoop = music;
			TableSounds sounds = Build.Obj<TableSounds>("TableSounds");
			Build.Audio(sounds.gameObject);
			Build.FillClips(sounds);

			// Candle (day or night for the next level) and the lights.
			TableCandle candle = Build.Obj<TableCandle>("CandleHolder");
			candle.tableCamera = table;
			candle.initialPosition = Spot("CandleHome", new Vector3(-5f, 0f, 1f), Vector3.zero);
			candle.bookPosition = Spot("CandleAtBook", new Vector3(-4.5f, 0f, -1.5f), Vector3.zero);
			// The light and the flame are children of the candle holder, so they move with it
			// between its home spot and its book spot.
			table.candleLight = Build.Obj<Light>("CandleLight", candle.gameObject);
			GameObject flame = Build.Obj("CandleFlame", candle.gameObject);
			table.candleEmitter = flame.AddComponent<ParticleEmitter>();
			flame.AddComponent<ParticleRenderer>();
			// A tap on the candle goes to the table camera, not to the candle script.
			Btn("Candle", candle.gameObject, table, "CandleButton");
			table.directionalLight = Build.Obj<Light>("DirectionalLight");
			table.directionalLight.type = LightType.Directional;

			// Purse: one bag shown for the gold held; taps show gold and gems; the rewarded-ad offer.
			TableGold gold = Build.Obj<TableGold>("Purse");
			gold.tableCamera = table;
			gold.lowThreshhold = 1;
			gold.mediumThreshhold = 100;
			gold.fullThreshhold = 1000;
			gold.purseEmpty = Build.Text("PurseEmpty", gold.gameObject, Say("An empty purse", "Une bourse vide")).gameObject;
			gold.purseLow = Build.Text("PurseLow", gold.gameObject, Say("A purse with a few coins", "Une bourse de quelques pièces")).gameObject;
			gold.purseMedium = Build.Text("PurseMedium", gold.gameObject, Say("A bag of gold", "Un sac d'or")).gameObject;
			gold.purseFull = Build.Text("PurseFull", gold.gameObject, Say("A heap of gold bags", "Un tas de sacs d'or")).gameObject;
			Build.FillClips(gold);
			table.tableGold = gold;
			Btn("Gold", gold.gameObject, table, "GoldAmountButton");
			Btn("Gems", gold.gameObject, table, "GemAmountButton");
			Btn("FreeGem", gold.gameObject, table, "PopUpVungle");
			// The gold and gem popups sit on the HUD camera, so they draw over the table.
			table.goldPopupText = Build.Text("GoldPopup", hud);
			table.gemPopupText = Build.Text("GemPopup", hud);
			table.VungleContainer = Build.Obj("VungleContainer", vungleCam.gameObject);
			Build.Text("VungleOffer", table.VungleContainer, Say("Watch a video to earn ONE gem?", "Regarder une vidéo pour gagner UNE gemme ?"));
			Btn("WatchAd", table.VungleContainer, table, "VungleButton");
			Btn("CloseAd", table.VungleContainer, table, "VungleScreenClose");

			// Quit dialog (Escape in free view); its "no" only hides it.
			table.quitGameMaster = Build.Obj("QuitDialog", hud);
			// A bare collider on the HUD next to the dialog; the "no" button hides it together
			// with the dialog.
			table.quitCollider = Build.Obj("QuitCollider", hud);
			table.quitCollider.AddComponent<BoxCollider>();
			Build.Text("QuitQuestion", table.quitGameMaster, Say("Quit the game?", "Quitter le jeu ?"));
			Btn("QuitYes", table.quitGameMaster, table, "exitGameButton");
			// HideOnPress sits on the dialog itself, and its list includes the dialog, so pressing
			// "no" switches off the button's own parent.
			HideOnPress quitNo = table.quitGameMaster.AddComponent<HideOnPress>();
			quitNo.objects = new GameObject[] { table.quitGameMaster, table.quitCollider };
			Btn("QuitNo", table.quitGameMaster, quitNo, "Hide");

			// Help scroll of the first visit; the skull ticks "seen".
			SpriteText help = Build.Text("HelpScroll", null, Say("Tap the book for quests and options, the map to travel, the candle for day or night, the purse for your gold.",
				"Touchez le livre pour les quêtes et les options, la carte pour voyager, la bougie pour le jour ou la nuit, la bourse pour votre or."));
			// The help scroll is made as an unparented text and then turned into a button by hand.
			// Its collider is added before the button, the same order Btn uses.
			help.transform.position = new Vector3(0f, 0.5f, -1f);
			help.gameObject.AddComponent<BoxCollider>();
			UIButton3D helpTap = help.gameObject.AddComponent<UIButton3D>();
			helpTap.scriptWithMethodToInvoke = table;
			helpTap.methodToInvoke = "TappedHelpScroll";
			table.helpScroll = help.renderer;
			// The toggle is a child of the scroll, so it moves and hides with it; its glow text
			// starts hidden.
			GameObject skull = Btn("HelpSeenToggle", help.gameObject, table, "ToggledHelpScroll").gameObject;
			table.skullGlow = Build.Text("SkullGlow", skull, Say("[x] Do not show this help again", "[x] Ne plus montrer cette aide")).renderer;
			table.skullGlow.enabled = false;

			// Spinning hero and equipment screen with its cameras.
			table.spinMaster = Build.Text("SpinMaster", null, Say("Your hero turns on the equipment stand", "Votre héros tourne sur son socle")).gameObject;
			// Both equipment cameras start off.
			NewEquipmentScreen equip = Build.Obj<NewEquipmentScreen>("EquipmentScreen");
			table.equipmentScreenManager = equip;
			table.equipmentScreenCamera = Build.Obj<Camera>("EquipmentCamera", equip.gameObject);
			table.equipmentScreenCamera.enabled = false;
			equip.heroRenderCamera = Build.Obj<Camera>("HeroRenderCamera", equip.gameObject);
			equip.heroRenderCamera.enabled = false;
			equip.tutorialPopup = Build.Obj("EquipmentTutorial", equip.gameObject);
			Build.Text("EquipmentTutorialText", equip.tutorialPopup, Say("Tap a piece of equipment to put it on your hero.", "Touchez une pièce d'équipement pour en équiper votre héros."));
			Btn("EquipmentTutorialOk", equip.tutorialPopup, equip, "CloseTutorial");
			// The back button's Seen uses the equipment camera as its viewer, so the button is
			// drawn and tappable only while that camera is on. The camera is switched off above,
			// so the button starts hidden.
			Btn("EquipmentBack", equip.gameObject, equip, "BackButton").gameObject.AddComponent<Seen>().viewer = table.equipmentScreenCamera;
			// The inventory button has no parent and no Seen, so nothing hides it or blocks its
			// taps.
			Btn("Inventory", null, table, "InventoryButton");

			// Region effects: region i uses orbs i and i + 8 and fx container i.
			GameObject orbs = Build.Obj("Orbs");
			// Sixteen orbs and eight fx containers. Regions 0 to 7 use orbs i and i + 8; for
			// example, region 3 uses Orb3, Orb11 and RegionFx3.
			table.newOrbParticles = new ParticleSystem[16];
			for(int i = 0; i < 16; i++)
			{
				table.newOrbParticles[i] = Build.Obj<ParticleSystem>("Orb" + i, orbs);
			}
			// Crow's Landing has its own orb outside that array.
			table.crowlandingParticles = Build.Obj<ParticleSystem>("CrowsLandingOrb", orbs);
			table.fxContainer = new GameObject[8];
			for(int i = 0; i < 8; i++)
			{
				table.fxContainer[i] = Build.Obj("RegionFx" + i, orbs);
			}

			// The book's back button (on the HUD, shown at the book).
			UIButton3D back = Btn("BookBack", hud, table, "GenericBackButton");
			// The back button starts hidden with its collider off. It has no Seen, so only the
			// game switches either one back on.
			back.renderer.enabled = false;
			table.bookBackButton = back.GetComponent<BoxCollider>();
			table.bookBackButton.enabled = false;

			Book(table, music, hud);
			// Map's result becomes the table camera's location list: nine entries, without the
			// locked tenth.
			table.locations = Map(table, hud);
		}

		static QuestScroll QuestScrollObject()
		{
			GameObject holder = Build.Obj("QuestScrollHolder");
			holder.transform.position = new Vector3(0f, 1f, 2f);
			GameObject go = Build.Obj("QuestScroll", holder);
			Build.Audio(go);
			QuestScroll scroll = go.AddComponent<QuestScroll>();
			Build.FillClips(scroll);
			// Three quests, each with a text, a hidden "New!" label, three crosses and three spot
			// markers, plus thirty loose crosses. The jagged arrays only gather each quest's
			// crosses so they can be handed to the quest0 to quest2 fields.
			scroll.questTexts = new SpriteText[3];
			scroll.questNews = new Renderer[3];
			scroll.crosses = new Renderer[30];
			Renderer[][] questCrosses = new Renderer[3][];
			Transform[][] crossPositions = new Transform[3][];
			for(int q = 0; q < 3; q++)
			{
				scroll.questTexts[q] = Build.Text("ScrollQuest" + q, go);
				scroll.questNews[q] = Build.Text("ScrollQuestNew" + q, go, Say("New!", "Nouveau !")).renderer;
				scroll.questNews[q].enabled = false;
				questCrosses[q] = new Renderer[3];
				crossPositions[q] = new Transform[3];
				for(int i = 0; i < 3; i++)
				{
					questCrosses[q][i] = Build.Rend("ScrollQuest" + q + "Cross" + i, go);
					crossPositions[q][i] = Build.Obj("ScrollQuest" + q + "CrossSpot" + i, go).transform;
				}
			}
			scroll.quest0Crosses = questCrosses[0];
			scroll.quest1Crosses = questCrosses[1];
			scroll.quest2Crosses = questCrosses[2];
			scroll.quest0CrossPositions = crossPositions[0];
			scroll.quest1CrossPositions = crossPositions[1];
			scroll.quest2CrossPositions = crossPositions[2];
			for(int i = 0; i < 30; i++)
			{
				scroll.crosses[i] = Build.Rend("ScrollCross" + i, go, false);
			}
			scroll.levelUpText = Build.Text("ScrollLevel", go);
			// The smear renderer is built without a parent and then registered with the host as a
			// prefab.
			scroll.smearPrefab = Host.Prefab(Build.Rend("QuestSmear", null).gameObject);
			GameObject levelUp = Build.Obj("LevelUpPopup", go);
			scroll.levelUpMessage = Build.Text("LevelUpMessage", levelUp);
			Btn("LevelUpOk", levelUp, scroll, "PopupConfirm");
			return scroll;
		}

		static void Book(TableCamera table, AudioSource music, GameObject hud)
		{
			GameObject go = Build.Obj("BookManager");
			// The book's world position; bookView above looks down on it from 4 units higher at an
			// 80° tilt.
			go.transform.position = new Vector3(-3f, 0f, -2f);
			Build.Audio(go);
			BookManager book = go.AddComponent<BookManager>();
			table.bookManager = book;
			book.tableCamera = table;
			book.tableMusic = music;
			table.bigBookButton = Btn("Book", go, table, "BookButton");
			// From here on, PageBtn gives every page button this collider as its blocker.
			bookCover = table.bigBookButton.collider;
			// Page flips: the FSM asks CanSwipeLeft/Right (which lays the pages out), flips, and calls back; a refused
			// flip still calls the Finished method so the book takes page buttons again.
			PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
			// The FSM asks the book object's CanSwipeLeft, then goes on to FlipLeft when it is
			// true and NoFlipLeft when it is false.
			fsm.OnBoolTest("SwipeLeft", go, "CanSwipeLeft", "FlipLeft", "NoFlipLeft");
			// A left flip brings two delayed calls, BanishSwipingLeft at 0.5 and
			// FinishedSwipingLeft at 1; a right flip brings only the finish call.
			fsm.On("FlipLeft", go, "BanishSwipingLeft", 0.5f);
			fsm.On("FlipLeft", go, "FinishedSwipingLeft", 1f);
			fsm.On("NoFlipLeft", go, "FinishedSwipingLeft");
			fsm.OnBoolTest("SwipeRight", go, "CanSwipeRight", "FlipRight", "NoFlipRight");
			fsm.On("FlipRight", go, "FinishedSwipingRight", 1f);
			fsm.On("NoFlipRight", go, "FinishedSwipingRight");
			book.bookPlaymaker = fsm;
			Build.Obj<PlayMakerFSM>("ResetCampaignEffect");

			book.bookRenderer = Build.Rend("BookMesh", go);
			// Three materials on the book mesh and two on the flipping page, with four page
			// textures and four page cameras.
			book.bookRenderer.materials = new Material[] { new Material(), new Material(), new Material() };
			book.pageRenderer = Build.Rend("FlippingPage", go);
			book.pageRenderer.materials = new Material[] { new Material(), new Material() };
			book.pageLeftOne = new Texture2D();
			book.pageLeftTwo = new Texture2D();
			book.pageRightOne = new Texture2D();
			book.pageRightTwo = new Texture2D();
			book.renderCameraOne = Build.Obj<Camera>("PageCamera1", go);
			book.renderCameraTwo = Build.Obj<Camera>("PageCamera2", go);
			book.renderCameraThree = Build.Obj<Camera>("PageCamera3", go);
			book.renderCameraFour = Build.Obj<Camera>("PageCamera4", go);
			book.leftPageLocation = Spot("LeftPageLocation", new Vector3(-3.5f, 0.1f, -2f), new Vector3(90f, 0f, 0f), go);
			book.rightPageLocation = Spot("RightPageLocation", new Vector3(-2.5f, 0.1f, -2f), new Vector3(90f, 0f, 0f), go);
			book.leftPageLocalScale = Vector3.one;
			book.rightPageLocalScale = Vector3.one;
			book.projectionLeftPageSideOne = Spot("ProjectionLeftOne", new Vector3(1000f, 0f, 0f), Vector3.zero, go);
			book.projectionLeftPageSideTwo = Spot("ProjectionLeftTwo", new Vector3(1000f, 0f, 100f), Vector3.zero, go);
			book.projectionRightPageSideOne = Spot("ProjectionRightOne", new Vector3(1100f, 0f, 0f), Vector3.zero, go);
			book.projectionRightPageSideTwo = Spot("ProjectionRightTwo", new Vector3(1100f, 0f, 100f), Vector3.zero, go);

			// Pages, each off the book until laid out; their contents move onto the book.
			GameObject pages = Build.Obj("BookPages");
			// Pages come in pairs: the title with the main selection, then left and right pages
			// for quests, options, help and credits.
			BookManager.MenuPages menu = new BookManager.MenuPages();
			book.menuPages = menu;
			// left and right hold the content object of the page just built and are reused for
			// each pair.
			GameObject left, right;
			menu.titlePage = Page("TitlePage", pages, out left);
			PageText("BookTitle", left, Say("Book of the Broken Table", "Livre de la Table Brisée"));
			menu.mainSelectionPage = Page("MainSelectionPage", pages, out right);
			PageBtn("Quests", right, book, "QuestsButton");
			PageBtn("Options", right, book, "OptionsButton");
			PageBtn("HelpStats", right, book, "HelpStatsButton");
			PageBtn("Credits", right, book, "CreditsButton");
			PageBtn("Achievements", right, book, "GameCenterButton");
			PageBtn("Leaderboards", right, book, "GameCenterButton2");

			menu.questsPageLeft = Page("QuestsPageLeft", pages, out left);
			menu.questsPageRight = Page("QuestsPageRight", pages, out right);
			// The QuestPage script sits on the left page but also writes to texts on the right
			// page's content.
			QuestPage quests = menu.questsPageLeft.gameObject.AddComponent<QuestPage>();
			quests.currentLevel = PageText("QuestRank", left);
			quests.currentLevel2 = PageText("QuestRank2", right);
			quests.questsText = PageText("QuestList", right);
			quests.crosses = new Renderer[30];
			for(int i = 0; i < 30; i++)
			{
				quests.crosses[i] = Build.Rend("QuestCross" + i, left, false);
			}
			PageBtn("QuestsBack", right, book, "QuestFinishedButton");

			menu.optionsPageLeft = Page("OptionsPageLeft", pages, out left);
			menu.optionsPageRight = Page("OptionsPageRight", pages, out right);
			GameObject blood = PageBtn("BloodToggle", left, book, "ToggleBloodButton").gameObject;
			book.toggleBloodInner = Build.Text("BloodOn", blood, Say("[x] Blood", "[x] Sang")).renderer;
			// With onlyHide the game switches this mark itself, and Seen only forces it off while
			// the page is away. Seen never turns it back on, so after a forced hide it stays off
			// until the game enables it again.
			book.toggleBloodInner.gameObject.AddComponent<Seen>().onlyHide = true;
			GameObject glyph = PageBtn("GlyphToggle", left, book, "ToggleGlyphButton").gameObject;
			book.toggleGlyphInner = Build.Text("GlyphOn", glyph, Say("[x] Glyph", "[x] Glyphe")).renderer;
			book.toggleGlyphInner.gameObject.AddComponent<Seen>().onlyHide = true;
			PageBtn("LanguageEnglish", left, book, "SetEnglishLanguage");
			PageBtn("LanguageFrench", left, book, "SetFrenchLanguage");
			// true marks the music knob and false the sound knob.
			book.musicKnob = Slider("Music", right, true, Say("Music", "Musique"));
			book.sfxKnob = Slider("Sound", right, false, Say("Sound", "Sons"));
			PageBtn("OptionsBack", right, book, "OptionsFinishedButton");
			PageBtn("ResetCampaign", right, book, "ResetCampaignButton");
			// RestorePurchases sits on the options right page. Its popup is on the HUD and starts
			// inactive, so its OK button takes no blocker.
			RestorePurchases restore = menu.optionsPageRight.gameObject.AddComponent<RestorePurchases>();
			PageBtn("RestorePurchases", right, restore, "RestoreButton");
			PageBtn("ReenableHelp", right, restore, "ReenableHelpPopups");
			GameObject restorePopup = Build.Obj("RestorePopup", hud);
			restore.restoreText = Build.Text("RestoreText", restorePopup);
			restore.confirmButton = Btn("RestoreOk", restorePopup, restore, "RestoreConfirm").gameObject;
			restorePopup.SetActive(false);
			// The reset popup is on the HUD, not on a page, so its buttons are made with Btn and
			// take no blocker.
			book.resetCampaignPopup = Build.Obj("ResetCampaignPopup", hud);
			Build.Text("ResetQuestion", book.resetCampaignPopup, Say("Reset your campaign? Quests, crosses and the map start over.",
				"Recommencer la campagne ? Quêtes, croix et carte repartent de zéro."));
			Btn("ResetYes", book.resetCampaignPopup, book, "ResetCampaignYes");
			Btn("ResetNo", book.resetCampaignPopup, book, "ResetCampaignNo");
			book.resetCampaignPopup.SetActive(false);

			menu.helpPageLeft = Page("HelpPageLeft", pages, out left);
			menu.helpPageRight = Page("HelpPageRight", pages, out right);
			PageText("HelpText", left, Say("Swipe along the glyph an enemy shows to strike it. Tap loot to pick it up. Raise your shield against arrow hails.",
				"Tracez le glyphe que montre un ennemi pour le frapper. Touchez le butin pour le ramasser. Levez le bouclier contre les pluies de flèches."));
			PageText("StatsLabels", right, Say("Time played\nInvaders slain\nLongest time alive\nArrow hails survived\nCoins looted",
				"Temps de jeu\nEnvahisseurs tués\nPlus longue survie\nPluies de flèches survécues\nPièces ramassées"));
			// The stats values text carries a StatsPage script next to its Seen.
			PageText("Stats", right).gameObject.AddComponent<StatsPage>();
			PageBtn("HelpBack", right, book, "HelpBack");

			menu.creditsPageLeft = Page("CreditsPageLeft", pages, out left);
			menu.creditsPageRight = Page("CreditsPageRight", pages, out right);
			// Only the credits left page receives a creditsText, which is the transform of its
			// text.
			menu.creditsPageLeft.creditsText = PageText("CreditsText", left, "BRILAVIO team\nDesign, code and art\n\nAdditional Help\nFriends and family\n\nSpecial Thanks To\nEveryone who played").transform;
			PageBtn("CreditsBack", right, book, "CreditsBack");
			PageBtn("Studio", right, book, "PelvaRenGames");
			PageBtn("Facebook", right, book, "FacebookPage");
			PageBtn("Twitter", right, book, "TwitterPage");

			// The page buffer starts with the title, main selection and quest pages.
			book.pageBuffer = new BookPage[] { menu.titlePage, menu.mainSelectionPage, menu.questsPageLeft, menu.questsPageRight };
			// Children keep the world position they were made at (the origin): put each at its parent's place.
			foreach(Transform t in pages.GetComponentsInChildren<Transform>(true))
			{
				if(t.parent != pages.transform)
				{
					t.localPosition = Vector3.zero;
				}
			}
		}

		static EZUISlider Slider(string name, GameObject page, bool music, string label)
		{
			// The label is a page text with Seen; the slider and its knob have none.
			PageText(name + "Label", page, label);
			EZUISlider slider = Build.Obj<EZUISlider>(name + "Slider", page);
			// The knob is a child of the slider and knows the slider and whether it drives music.
			PageSliderKnob knob = Build.Obj<PageSliderKnob>(name + "Knob", slider.gameObject);
			knob.isMusicSlider = music;
			knob.ezguiSlider = slider;
			return slider;
		}

		static MapLocation[] Map(TableCamera table, GameObject hud)
		{
			// The map object carries MapReveal and a renderer: test mode off, a 3-second
			// transition and an empty popup string.
			MapReveal reveal = Build.Obj<MapReveal>("Map");
			Build.Rend(reveal.gameObject);
			reveal.testMode = false;
			reveal.transitionTime = 3f;
			reveal.revealPopupString = "";
			// Every public Material field of MapReveal, whatever its name, gets a fresh material
			// named after the field; fields of other types are left alone.
			foreach(FieldInfo f in typeof(MapReveal).GetFields())
			{
				if(f.FieldType == typeof(Material))
				{
					f.SetValue(reveal, new Material { name = f.Name });
				}
			}
			table.mapReveal = reveal;
			// The reveal popup is built active and switched off at the end, once all its parts
			// exist.
			GameObject popup = Build.Obj("RevealPopup", hud);
			reveal.revealPopupText = Build.Text("RevealText", popup);
			reveal.revealPopupYesButton = Btn("RevealYes", popup, reveal, "PopupYesButton");
			Btn("RevealNo", popup, reveal, "PopupNoButton");
			reveal.notEnoughGold = Build.Text("RevealNotEnoughGold", popup, Say("You need 100 gold", "Il vous faut 100 pièces d'or")).renderer;
			reveal.notEnoughGold.enabled = false;
			reveal.bloodSmear = Build.Rend("RevealBloodSmear", popup, false);
			popup.SetActive(false);

			// One travel panel, shared by every location through mapHudInfo, which starts
			// inactive.
			MapHudInfo info = Build.Obj<MapHudInfo>("MapHudInfo", hud);
			info.infoText = Build.Text("MapInfo", info.gameObject);
			info.undertext = Build.Text("MapUndertext", info.gameObject);
			info.yesButton = Btn("TravelYes", info.gameObject, info, "YesButton");
			info.yesButton.spriteText = Build.Text("TravelYesLabel", info.yesButton.gameObject);
			Btn("TravelNo", info.gameObject, info, "NoButton");
			info.smear = Build.Text("MapNotEnoughGold", info.gameObject, Say("Not enough gold", "Pas assez d'or")).renderer;
			info.smear.enabled = false;
			info.resurrectionCount = Build.Text("MapStatues", info.gameObject);
			info.gameObject.SetActive(false);

			// The locked-land popup is a HUD text with a Seen that has no viewer or blocker. It
			// hides only through fade (alpha 0.05 or less) or distance.
			SpriteText locked = Build.Text("LockedMapPopup", hud);
			LockedMapPopup lockedPopup = locked.gameObject.AddComponent<LockedMapPopup>();
			lockedPopup.idleTime = 2f;
			lockedPopup.fadeTime = 1f;
			locked.gameObject.AddComponent<Seen>();

			// Nine areas, then a tenth that is locked for good (isLocked).
			Transform dagger = Build.Rend("Dagger", null).transform;
			// Nine slots for ten passes. i = 9 is the locked land, which reaches continue before
			// it would index past the end, so it exists in the scene but not in the returned list.
			MapLocation[] locations = new MapLocation[9];
			for(int i = 0; i < 10; i++)
			{
				bool isLocked = i == 9;
				// Ids drop "Button", so "CrowsLandingButton" becomes "CrowsLanding". Each id must
				// also be a QuestLevel name, because Enum.Parse throws an ArgumentException for an
				// unknown name.
				string id = isLocked ? "LockedLand" : areaButtons[i].Replace("Button", "");
				string area = isLocked ? Say("Land beyond the map", "Terre au-delà de la carte") : areaNames[i];
				MapLocation loc = Build.Obj<MapLocation>(id, reveal.gameObject);
				// Two rows of five: x = -3 + 1.5 × (i mod 5) and z = -1 + 2 × (i div 5). For
				// example, i = 7 lands at (0, 3, 1) and the locked i = 9 at (3, 3, 1).
				loc.transform.position = new Vector3(-3f + (i % 5) * 1.5f, 3f, -1f + (i / 5) * 2f);
				loc.transform.eulerAngles = new Vector3(90f, 0f, 0f);
				Build.Audio(loc.gameObject);
				loc.isLocked = isLocked;
				loc.areaButton = Btn(id + "Button", loc.gameObject, loc, "AreaButtonPressed").gameObject;
				loc.entryButton = Build.Obj(id + "Entry", loc.gameObject);
				// The entry sits 3 below the location, at y 0 for the map's y 3. The dagger starts
				// 1 above it and drops there with a 180° turn about z.
				loc.entryButton.transform.position = loc.transform.position - new Vector3(0f, 3f, 0f);
				loc.dagger = dagger;
				loc.daggerStartLocation = Spot(id + "DaggerStart", loc.entryButton.transform.position + Vector3.up, Vector3.zero, loc.gameObject);
				loc.daggerDropLocation = Spot(id + "DaggerDrop", loc.entryButton.transform.position, new Vector3(0f, 0f, 180f), loc.gameObject);
				loc.areaName = area;
				// The day and night names are the same text.
				loc.nightAreaName = area;
				loc.mapId = i;
				loc.mapHudInfo = info;
				// The locked land stops here and gets no quest level, scene, required area or name
				// texts.
				if(isLocked)
				{
					continue;
				}
				loc.levelForQuests = (QuestManager.Quest.QuestLevel)Enum.Parse(typeof(QuestManager.Quest.QuestLevel), id);
				// Day scene names come from LevelBuild.scenes at the same index; the night name
				// adds "_night".
				loc.sceneName = LevelBuild.scenes[i];
				loc.nightSceneName = LevelBuild.scenes[i] + "_night";
				// Each area requires the one before it in areaNames; for example, Burning Sands
				// requires "Crow's Landing", and the first area requires none.
				loc.requiresCrowFromMap = i > 0 ? areaNames[i - 1] : "";
				loc.mapName3d = Build.Text(id + "Name", loc.gameObject, area);
				loc.mapName3d.gameObject.AddComponent<Seen>();
				loc.mapName3dShadow = Build.Text(id + "NameShadow", loc.gameObject, area);
				loc.mapName3dShadow.gameObject.AddComponent<Seen>();
				locations[i] = loc;
			}
			// Every location except Crow's Landing (index 0) gets its own field on MapReveal.
			reveal.burningSands = locations[1];
			reveal.frostWind = locations[2];
			reveal.titanSpine = locations[3];
			reveal.dragonHold = locations[4];
			reveal.havenWoods = locations[5];
			reveal.hellsBog = locations[6];
			reveal.krakenReach = locations[7];
			reveal.kingTomb = locations[8];
			return locations;
		}
	}
}

// Stand-in for what the cameras draw, which the engine stand-in does not model: a text is drawn and a button
// takes taps only while it is in view (not on a book page sent far off the table, its viewer camera on) and not
// faded out; a button also not while a blocker collider in front of it catches the taps (the big book button
// covers the pages until the camera is at the book). With onlyHide the game switches the renderer itself and
// this only hides it while out of view.
public class Seen : MonoBehaviour
{
	/// <summary>
	/// Set this for toggles that the game shows and hides itself; see LateUpdate.
	/// </summary>
	public bool onlyHide;
	/// <summary>
	/// When set, the object counts as away while this component is disabled.
	/// </summary>
	public Behaviour viewer;
	/// <summary>
	/// When set and enabled, the button's collider is kept off.
	/// </summary>
	public Collider blocker;
	SpriteText text;
	bool isButton;

	/// <summary>
	/// Looks up the text and button once, so components added after Start are not taken into
	/// account.
	/// </summary>
	void Start()
	{
		text = GetComponent<SpriteText>();
		isButton = GetComponent<UIButton3D>() != null;
	}

	void LateUpdate()
	{
		// Away means 10 000 or more units from the origin (1e8 squared): a page at 66666 on each
		// axis is away, and a point at x = 1000 is not.
		bool near = transform.position.sqrMagnitude < 1e8f && (viewer == null || viewer.enabled);
		Renderer r = renderer;
		// Opaque unless the text colour or the shared material colour has an alpha of 0.05 or
		// less; a missing text, renderer or material counts as opaque.
		bool opaque = (text == null || text.color.a > 0.05f) && (r == null || r.sharedMaterial == null || r.sharedMaterial.color.a > 0.05f);
		if(r != null)
		{
			// Without onlyHide the renderer follows near and opaque every frame, overriding any
			// other switch; with onlyHide it can only be turned off.
			r.enabled = onlyHide ? r.enabled && near : near && opaque;
		}
		if(isButton && collider != null)
		{
			// The collider follows distance and blocker but not fade; colliders on objects that
			// are not buttons are never touched.
			collider.enabled = near && (blocker == null || !blocker.enabled);
		}
	}
}

// Scene wiring that needs no game script (an EZ GUI button that hides a dialog).
public class HideOnPress : MonoBehaviour
{
	public GameObject[] objects;

	public void Hide()
	{
		// Switches each listed object off; nothing here switches them back on.
		foreach(GameObject go in objects)
		{
			go.SetActive(false);
		}
	}
}
