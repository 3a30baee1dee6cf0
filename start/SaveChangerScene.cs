// Builds the SaveChanger debug scene: steppers for cleared levels, stars and hints, toggles for the
// saved flags, and the save, clear, reset-achievements and back buttons.
using UnityEngine;

public static class SaveChangerScene
{
	/// <summary>
	/// Kit.Begin comes first and Kit.Activate last, with every object of the scene created between
	/// them.
	/// </summary>
	public static void Build ()
	{
		Kit.Begin();
		GameObject canvas = Kit.Root("Canvas");
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		Kit.Camera("Main Camera", canvas.transform, true);
		LevelScene.Sound(Kit.Go("Sound", canvas.transform));
		SaveChangerManager save = Kit.Ui("SaveChanger", canvas.transform).AddComponent<SaveChangerManager>();
		Transform t = save.transform;
		Kit.Stepper("LevelsCleared", t, save.ChangeLevel, 0, Defines.totalLevels);
		// The stars stepper runs from -1, one below zero stars, up to Defines.maxStarsPerLevel and
		// starts at -1; the level stepper above runs from 0 to Defines.totalLevels.
		Kit.Stepper("StarsPerLevel", t, save.ChangeStars, -1, Defines.maxStarsPerLevel).currentValue = -1;
		// Only the hints stepper and the toggles are kept on the manager; the other steppers and
		// the buttons are reached only through their callbacks.
		save.hintStepper = Kit.Stepper("Hints", t, save.ChangeHints, 0, 99);
		save.musicButton = Kit.Toggle("MusicMuted", t, save.ToggleMusicMuted);
		save.sfxButton = Kit.Toggle("SfxMuted", t, save.ToggleSfxMuted);
		save.introButton = Kit.Toggle("IntroShown", t, save.ToggleIntroShown);
		save.outroButton = Kit.Toggle("OutroShown", t, save.ToggleOutroShown);
		save.longOutroButton = Kit.Toggle("LongOutroShown", t, save.ToggleLongOutroShown);
		Kit.IconButton("SaveButton", t, save.Save);
		Kit.IconButton("ClearDataButton", t, save.ClearData);
		Kit.IconButton("ResetAchievementsButton", t, save.ClearGameServiceData);
		Kit.IconButton("BackButton", t, save.BackToMainMenu);
		Kit.Activate();
	}
}
