// Builds the menu's UI: HUD, start screen, settings with its language, credits, cinematics and
// support panels, the headphones notice, the level-pack screens and the popups, each button wired
// to the method its scene file calls.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MenuUi
{
	/// <summary>
	/// There are sixteen names. The same array fills the language radio buttons, whose index is
	/// passed to LanguageSelected, and the popup tester's TextStepper, so both follow this order.
	/// </summary>
	static readonly string[] languages = { "English", "French", "German", "Italian", "Spanish", "Portuguese", "Russian", "Turkish", "Swedish", "Norwegian", "Danish", "Finnish", "Japanese", "Korean", "ChineseTraditional", "ChineseSimplified" };

	public static MainMenuUIManager Build (Transform canvas, MonoBehaviour pillar, SoundManager sound, MainMenuAnalyticsManager analytics, VideoPlayer video, LevelPackData[] packs)
	{
		// The screens come before the manager, so they are awake when its Awake hides them.
		GameObject go = Kit.Ui("MenuScreens", canvas, Screen.width, Screen.height);
		MainMenuUIManager ui = Kit.Ui("MenuUI", canvas).AddComponent<MainMenuUIManager>();
		// The pillar receives this manager under uiManager before any screen is built.
		Kit.Assign(pillar, "uiManager", ui);

		MainMenuHeadPhonesPanel headphones = Kit.Ui("HeadphonesPanel", go.transform).AddComponent<MainMenuHeadPhonesPanel>();
		// The `as` cast leaves pillarManager null when the pillar is a LevelPackPillarManager, as
		// it is in the pack variant.
		headphones.pillarManager = pillar as PillarManager;
		Kit.Label("HeadphonesNotice", headphones.transform, "ID_HEADPHONES");
		Kit.IconButton("HeadphonesOk", headphones.transform, headphones.ClosePanel);
		// The panel is deactivated only after its label and button are added, and is then handed
		// to the pillar as headPhonesPanel.
		headphones.gameObject.SetActive(false);
		Kit.Assign(pillar, "headPhonesPanel", headphones);

		// Order matters here. Settings reads ui.debugPanel, ui.levelPackPanel and
		// ui.cinematicsScreen, so it must be built after them or it would copy nulls.
		ui.HUD = Hud(go.transform, ui);
		ui.StartScreen = StartScreen(go.transform);
		ui.popupManger = Popups.Build(go.transform);
		ui.cinematicsScreen = Cinematics(go.transform, video, sound);
		ui.levelPackPanel = LevelPacks(go.transform, ui, pillar, packs);
		ui.levelPackInfoPanel = LevelPackInfo(go.transform, ui);
		ui.debugPanel = DebugPanel(go.transform, pillar);
		ui.SettingsScreen = Settings(go.transform, ui, pillar, analytics);
		return ui;
	}

	static UIPanel Panel (string name, Transform parent)
	{
		// Every panel is full-screen, starts with empty show and hide callbacks, and has no
		// excluded extents.
		UIPanel panel = Kit.Ui(name, parent, Screen.width, Screen.height).AddComponent<UIPanel>();
		panel.showCallback = new UnityEvent();
		panel.hideCallback = new UnityEvent();
		panel.excludedExtents = new RectTransform[0];
		// A single UIHider wraps the child named name + "Content", which is created here as the
		// panel's first child.
		Kit.Set(panel, "components", new UIHider[] { Kit.Hider(Kit.Ui(name + "Content", panel.transform, Screen.width, Screen.height)) });
		return panel;
	}

	static Transform Content (UIPanel panel)
	{
		// This returns the Content child only because Panel creates it first, before anything else
		// is parented under the panel.
		return panel.transform.GetChild(0);
	}

	static MainMenuHUD Hud (Transform parent, MainMenuUIManager ui)
	{
		MainMenuHUD hud = Kit.Ui("MenuHUD", parent).AddComponent<MainMenuHUD>();
		UIHider bar = Kit.Hider(Kit.Ui("HudBar", hud.transform));
		// Only the bar is in hiders. The game-service button sits on the HUD itself and has its
		// own hider.
		hud.hiders = new[] { bar };
		hud.starHolder = Kit.Ui("StarHolder", bar.transform).AddComponent<StarHolder>();
		hud.starHolder.totalStarsLabel = Kit.PlainLabel("TotalStars", hud.starHolder.transform);
		ui.settingsButton = Kit.IconButton("SettingsButton", bar.transform, ui.ShowSettings).gameObject;
		Kit.IconButton("CinematicsButton", bar.transform, ui.ShowCinematics);
		Kit.IconButton("LevelPacksButton", bar.transform, ui.ShowLevelPackScreen);
		hud.GameServiceButton = Kit.IconButton("GameServiceButton", hud.transform, hud.ShowGameServicePage);
		hud.GameServiceButtonHider = Kit.Hider(hud.GameServiceButton.gameObject);
		return hud;
	}

	static MainMenuStartScreen StartScreen (Transform parent)
	{
		MainMenuStartScreen start = Kit.Ui("StartScreen", parent, Screen.width, Screen.height).AddComponent<MainMenuStartScreen>();
		start.bg = start.gameObject.AddComponent<Image>();
		start.logo = Kit.Image("Logo", start.transform);
		start.touchToStartText = Kit.Label("TouchToStart", start.transform, "ID_TOUCH_TO_START").textComponent;
		GameObject press = Kit.Ui("PressStartButton", start.transform, Screen.width, Screen.height);
		Button button = press.AddComponent<Button>();
		// ButtonDown is registered first, then HideStartScreen.
		button.onClick.AddListener(start.ButtonDown);
		button.onClick.AddListener(start.HideStartScreen);
		start.pressStartButton = press;
		start.JpLogo = Kit.Sprite("JpLogo");
		start.KrLogo = Kit.Sprite("KrLogo");
		start.ChSimplLogo = Kit.Sprite("ChSimplLogo");
		start.ChTradLogo = Kit.Sprite("ChTradLogo");
		return start;
	}

	static MainMenuSettings Settings (Transform parent, MainMenuUIManager ui, MonoBehaviour pillar, MainMenuAnalyticsManager analytics)
	{
		GameObject go = Kit.Ui("Settings", parent, Screen.width, Screen.height);
		MainMenuSettings settings = go.AddComponent<MainMenuSettings>();
		go.AddComponent<Image>();
		settings.settingsHider = Kit.Hider(go);
		settings.analyticsManager = analytics;
		settings.debugMenu = ui.debugPanel;
		settings.levelPackPanel = ui.levelPackPanel;
		settings.cinematicsPanel = ui.cinematicsScreen;
		// The settings object starts with an empty hiders array.
		settings.hiders = new UIHider[0];

		settings.mainPanel = Panel("SettingsPanel", go.transform);
		Transform main = Content(settings.mainPanel);
		settings.musicToggleButton = Kit.Toggle("MusicToggle", main, settings.MuteMusic);
		settings.sfxToggleButton = Kit.Toggle("SfxToggle", main, settings.MuteSFX);
		settings.qualityToggleButton = Kit.ToggleText("QualityToggle", main, "ID_HIGH_QUALITY", settings.ToggleQuality);
		Kit.TextButton<UIButton>("LanguageButton", main, "ID_LANGUAGE", settings.ShowLanguage);
		Kit.TextButton<UIButton>("CreditsButton", main, "ID_CREDITS", settings.ShowCredits);
		Kit.TextButton<UIButton>("CinematicsButton", main, "ID_CINEMATICS", settings.ShowCinematics);
		Kit.TextButton<UIButton>("SupportButton", main, "ID_SUPPORT", settings.ShowSupport);
		Kit.TextButton<UIButton>("ResetButton", main, "ID_RESET_PROGRESS", settings.ResetProgress);
		Kit.TextButton<UIButton>("IntroButton", main, "ID_SHOW_INTRO", settings.PlayVideo);
		// The close buttons for settings, language and cinematics get a BackEventTrigger; the
		// support close button does not.
		Kit.IconButton("CloseSettings", main, ui.HideSettings).gameObject.AddComponent<BackEventTrigger>();
		// The debug button carries a DebugActivator set to Defines.debugTypes.debugMenu.
		Kit.IconButton("DebugButton", main, settings.ShowDebugMenu).gameObject.AddComponent<DebugActivator>().debugType = Defines.debugTypes.debugMenu;
		// CloseDebug is placed inside the debug panel built earlier, but it calls into settings.
		Kit.IconButton("CloseDebug", ui.debugPanel.transform, settings.HideDebugMenu);

		settings.supportPanel = Panel("SupportPanel", go.transform);
		Kit.IconButton("CloseSupport", Content(settings.supportPanel), settings.HideSupport);

		settings.languagePanel = Panel("LanguagePanel", go.transform);
		MainMenuLanguageScreen language = Content(settings.languagePanel).gameObject.AddComponent<MainMenuLanguageScreen>();
		language.buttons = new RadioIconButton[languages.Length];
		for (int i = 0; i < languages.Length; i++)
		{
			// The index is copied each pass because every lambda would otherwise capture the one
			// shared loop variable and see 16 once the loop ends.
			int index = i;
			// No action is given at creation, and the click listener is added two lines later.
			RadioIconButton radio = Kit.IconButton<RadioIconButton>(languages[i], language.transform, null);
			radio.toggleIcon = Kit.Ui("Selected", radio.transform).AddComponent<ToggleIcon>();
			radio.toggleIcon.icon = radio.toggleIcon.gameObject.AddComponent<Image>();
			radio.toggleIcon.isRadioIcon = true;
			radio.GetComponent<Button>().onClick.AddListener(() => language.LanguageSelected(index));
			language.buttons[i] = radio;
		}
		Kit.IconButton("CloseLanguage", language.transform, settings.HideLanguage).gameObject.AddComponent<BackEventTrigger>();

		// Unlike the support and language panels, credits are parented to the screens root rather
		// than to Settings. The pillar also receives them as creditsPanel.
		settings.creditsPanel = Credits(parent, settings);
		Kit.Assign(pillar, "creditsPanel", settings.creditsPanel);
		return settings;
	}

	static UIPanel Credits (Transform parent, MainMenuSettings settings)
	{
		UIPanel panel = Panel("CreditsPanel", parent);
		MainMenuCreditsScreen credits = Content(panel).gameObject.AddComponent<MainMenuCreditsScreen>();
		credits.mainMenuSettings = settings;
		// The roll is 800 wide and 0 high and scrolls at 200.
		credits.holder = (RectTransform)Kit.Ui("CreditsRoll", credits.transform, 800, 0).transform;
		credits.scrollSpeed = 200f;
		credits.scrollCompleteCallback = new UnityEvent();
		// When scrolling completes, HideCredits is called. The panel's own show and hide callbacks
		// start and stop the screen.
		credits.scrollCompleteCallback.AddListener(settings.HideCredits);
		panel.showCallback.AddListener(credits.Show);
		panel.hideCallback.AddListener(credits.Hide);

		// Four row prefabs are built, each given a RectTransform explicitly, before its holder
		// component and labels are added.
		GameObject header = Kit.Prefab("CreditsHeader");
		header.AddComponent<RectTransform>();
		header.AddComponent<CreditsHeaderHolder>().headerLabel = Kit.PlainLabel("Header", header.transform);
		GameObject title = Kit.Prefab("CreditsTitle");
		title.AddComponent<RectTransform>();
		CreditsTitleHolder titleHolder = title.AddComponent<CreditsTitleHolder>();
		titleHolder.titleLabel = Kit.PlainLabel("Title", title.transform);
		titleHolder.namesLabel = Kit.PlainLabel("Names", title.transform);
		GameObject image = Kit.Prefab("CreditsImage");
		image.AddComponent<RectTransform>();
		image.AddComponent<CreditsImageHolder>().image = Kit.Image("Image", image.transform);
		GameObject copyright = Kit.Prefab("CreditsCopyright");
		copyright.AddComponent<RectTransform>();
		copyright.AddComponent<CreditsCopyrightHolder>().copyrightLabel = Kit.PlainLabel("Copyright", copyright.transform);
		credits.CreditsHeaderPrefab = header;
		credits.CreditsTitlePrefab = title;
		credits.CreditsImagePrefab = image;
		credits.CreditsCopyrightPrefab = copyright;

		CreditsImageData logo = ScriptableObject.CreateInstance<CreditsImageData>();
		logo.image = Kit.Sprite("StudioLogo");
		logo.bottomMargin = 40;
		logo.UpdateType();
		CreditsHeaderData made = ScriptableObject.CreateInstance<CreditsHeaderData>();
		made.headerText = "A sliding-room puzzle";
		made.bottomMargin = 20;
		made.UpdateType();
		CreditsTitleData team = ScriptableObject.CreateInstance<CreditsTitleData>();
		team.titleText = "Game design";
		team.names = new[] { "The design team", "The art team" };
		team.topMargin = 20;
		team.UpdateType();
		CreditsCopyrightData rights = ScriptableObject.CreateInstance<CreditsCopyrightData>();
		rights.text = "All rights reserved.";
		rights.topMargin = 40;
		rights.UpdateType();
		credits.creditsData = new CreditsDataBase[] { logo, made, team, rights };
		return panel;
	}

	static MainMenuCinematicsScreen Cinematics (Transform parent, VideoPlayer video, SoundManager sound)
	{
		GameObject go = Kit.Ui("Cinematics", parent, Screen.width, Screen.height);
		UIPanel panel = Panel("CinematicsPanel", go.transform);
		// The screen is on its panel, inactive until shown, so it wakes once the pillar is built.
		MainMenuCinematicsScreen cinematics = panel.gameObject.AddComponent<MainMenuCinematicsScreen>();
		cinematics.videoPlayer = video;
		cinematics.audioManager = sound;
		cinematics.bgHider = Kit.Hider(Kit.Ui("CinematicsBackground", go.transform));
		cinematics.uiPanel = panel;
		Transform content = Content(cinematics.uiPanel);
		cinematics.introButton = Kit.TextButton<UIButton>("IntroMovie", content, "ID_INTRO", cinematics.ShowIntro);
		// The same method serves both outro buttons, with false for the plain outro and true for
		// the extended one.
		cinematics.outroButton = Kit.TextButton<UIButton>("OutroMovie", content, "ID_OUTRO", () => cinematics.ShowOutro(false));
		cinematics.extendedOutroButton = Kit.TextButton<UIButton>("ExtendedOutroMovie", content, "ID_EXTENDED_OUTRO", () => cinematics.ShowOutro(true));
		NumberButton[] fragments = new NumberButton[5];
		for (int i = 0; i < fragments.Length; i++)
		{
			int index = i;
			GameObject b = Kit.Ui("Fragment" + (i + 1), content);
			b.AddComponent<CanvasGroup>();
			// The zero-based index goes to ShowFragment, while the label number is one-based; for
			// example, Fragment3 calls ShowFragment(2) and shows 3.
			b.AddComponent<Button>().onClick.AddListener(() => cinematics.ShowFragment(index));
			fragments[i] = b.AddComponent<NumberButton>();
			fragments[i].number = i + 1;
			fragments[i].numberLabel = Kit.PlainLabel("Number", b.transform);
		}
		cinematics.fragmentButton1 = fragments[0];
		cinematics.fragmentButton2 = fragments[1];
		cinematics.fragmentButton3 = fragments[2];
		cinematics.fragmentButton4 = fragments[3];
		cinematics.fragmentButton5 = fragments[4];
		cinematics.closeButton = Kit.IconButton("CloseCinematics", content, cinematics.ClosePanel);
		cinematics.closeButton.gameObject.AddComponent<BackEventTrigger>();
		cinematics.uiPanel.gameObject.SetActive(false);
		return cinematics;
	}

	static LevelPackPanel LevelPacks (Transform parent, MainMenuUIManager ui, MonoBehaviour pillar, LevelPackData[] packs)
	{
		GameObject go = Kit.Ui("LevelPacks", parent, Screen.width, Screen.height);
		LevelPackPanel panel = go.AddComponent<LevelPackPanel>();
		// With the two `as` casts, exactly one of these fields is non-null, depending on which
		// pillar was built.
		panel.pillarManager = pillar as PillarManager;
		panel.levelPackPillarManager = pillar as LevelPackPillarManager;
		panel.uiManager = ui;
		panel.bgHider = Kit.Hider(Kit.Ui("LevelPacksBackground", go.transform));
		panel.uiPanel = Panel("LevelPacksPanel", go.transform);
		Transform content = Content(panel.uiPanel);
		// The list is 800 by 1200. Its Rows holder stacks rows vertically with 10 units between
		// them.
		LevelPackList list = Kit.Ui("PackList", content, 800, 1200).AddComponent<LevelPackList>();
		list.levelPackPanel = panel;
		list.holder = Kit.Ui("Rows", list.transform, 800, 0).transform;
		list.holder.gameObject.AddComponent<VerticalLayoutGroup>().spacing = 10;
		list.scroller = list.gameObject.AddComponent<ScrollRect>();
		list.rowPrefab = LevelPackRowPrefab();
		panel.list = list;
		panel.levelPackData = packs;
		Kit.IconButton("CloseLevelPacks", content, ui.HideLevelPackScreen);
		return panel;
	}

	static GameObject LevelPackRowPrefab ()
	{
		GameObject go = Kit.Prefab("LevelPackRow");
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 150);
		// Each row prefab is 800 by 150, with a layout minimum height of 150.
		go.AddComponent<LayoutElement>().minHeight = 150;
		LevelPackListRow row = go.AddComponent<LevelPackListRow>();
		row.bg = go.AddComponent<Image>();
		go.AddComponent<CanvasGroup>();
		// A click on the row goes to ButtonClicked, while the OpenPack icon button is created with
		// no action.
		go.AddComponent<Button>().onClick.AddListener(row.ButtonClicked);
		row.header = Kit.Label("PackName", go.transform, string.Empty);
		row.selection = Kit.Image("Selection", go.transform);
		row.starLabel = Kit.PlainLabel("PackStars", go.transform);
		row.iconButton = Kit.IconButton("OpenPack", go.transform, null);
		FreeDisplay free = Kit.Ui("Free", go.transform).AddComponent<FreeDisplay>();
		free.label = Kit.Label("FreeLabel", free.transform, "ID_FREE");
		row.freeDisplay = free;
		return go;
	}

	static LevelPackInfoPanel LevelPackInfo (Transform parent, MainMenuUIManager ui)
	{
		GameObject go = Kit.Ui("LevelPackInfo", parent, Screen.width, Screen.height);
		LevelPackInfoPanel info = go.AddComponent<LevelPackInfoPanel>();
		info.uiPanel = Panel("LevelPackInfoPanel", go.transform);
		Transform content = Content(info.uiPanel);
		info.storeFrontImage = Kit.Image("StoreFront", content);
		info.nameLabel = Kit.Label("PackTitle", content, string.Empty);
		// The description area is 800 by 400, with a mask image and a ScrollRect. Its text label
		// is 800 wide to match.
		ScrollingText description = Kit.Ui("Description", content, 800, 400).AddComponent<ScrollingText>();
		description.textField = Kit.Label("DescriptionText", description.transform, string.Empty, 800);
		description.maskImg = description.gameObject.AddComponent<Image>();
		description.scrollRect = description.gameObject.AddComponent<ScrollRect>();
		info.descriptionLabel = description;
		Kit.IconButton("CloseLevelPackInfo", content, ui.HideLevelPackInfoScreen);
		return info;
	}

	static MainMenuDebugPanel DebugPanel (Transform parent, MonoBehaviour pillar)
	{
		GameObject go = Kit.Ui("DebugPanel", parent, Screen.width, Screen.height);
		MainMenuDebugPanel debug = go.AddComponent<MainMenuDebugPanel>();
		debug.pillarManager = pillar as PillarManager;
		debug.levelPackPillarManager = pillar as LevelPackPillarManager;
		debug.OffsetStepperX = Kit.Stepper("SwipeOffsetX", go.transform, debug.SetOffsetValueX, 1, 50);
		debug.OffsetStepperY = Kit.Stepper("SwipeOffsetY", go.transform, debug.SetOffsetValueY, 1, 50);
		debug.releaseSpeedStepperX = Kit.Stepper("ReleaseSpeedX", go.transform, debug.SetReleaseSpeedValueX, 0, 1, 0.01f);
		debug.releaseSpeedStepperY = Kit.Stepper("ReleaseSpeedY", go.transform, debug.SetReleaseSpeedValueY, 0, 1, 0.01f);
		debug.targetFpsLabel = Kit.PlainLabel("TargetFps", go.transform);
		debug.languageLabel = Kit.PlainLabel("LanguageInfo", go.transform);
		Kit.IconButton("TargetFpsButton", go.transform, debug.ToggleTargetFPS);
		Kit.IconButton("SaveChangerButton", go.transform, debug.OpenSaveManager);
		Kit.IconButton("PopupTesterButton", go.transform, debug.ShowPopupTester);
		// The toggle starts at Defines.showDebugText, and the lambda passes null as the first
		// argument.
		Kit.Toggle("DebugTextsToggle", go.transform, on => debug.DisableDebugTexts(null, on)).isToggled = Defines.showDebugText;

		MainMenuPopupTester tester = Kit.Ui("PopupTester", go.transform).AddComponent<MainMenuPopupTester>();
		tester.languageStepper = Kit.Ui("LanguageStepper", tester.transform).AddComponent<TextStepper>();
		tester.languageStepper.texts = languages;
		tester.languageStepper.HeaderLabel = Kit.PlainLabel("Header", tester.languageStepper.transform);
		tester.languageStepper.valueLabel = Kit.PlainLabel("Value", tester.languageStepper.transform);
		tester.languageStepper.stepperEvent = new TextStepperEvent();
		tester.languageStepper.stepperEvent.AddListener(tester.ChangeLanguage);
		// StartIncrement and StopIncrement are called back to back, so one press advances the
		// stepper a single time.
		Kit.IconButton("LanguageNext", tester.languageStepper.transform, () => { tester.languageStepper.StartIncrement(); tester.languageStepper.StopIncrement(); });
		Kit.IconButton("RatePopup", tester.transform, tester.OpenRatingPopup);
		Kit.IconButton("ResetPopup", tester.transform, tester.OpenResetProgress);
		Kit.IconButton("GameCenterPopup", tester.transform, tester.OpenGameCenterNotConnected);
		Kit.IconButton("PlayGamesPopup", tester.transform, tester.OpenGooglePlayNotConnected);
		Kit.IconButton("NoStorePopup", tester.transform, tester.OpenNoStoreConnection);
		Kit.IconButton("NoNetworkPopup", tester.transform, tester.OpenNoNetworkConnection);
		Kit.IconButton("NoInternetPopup", tester.transform, tester.OpenNoInternetConnection);
		Kit.IconButton("PurchasePopup", tester.transform, tester.OpenIAPSuccess);
		Kit.IconButton("ClosePopupTester", tester.transform, tester.Hide);
		debug.popupTester = tester;
		// The debug panel is built inactive. Settings later adds its CloseDebug button under it.
		go.SetActive(false);
		return debug;
	}
}
