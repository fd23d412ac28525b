/*
 * Options dialog that builds video, audio and control sliders at runtime from the
 * SettingsScrollBar reference, fills them from the current settings preset and writes them back on
 * Save. Each category has its own grid; a category button shows its grid and highlights itself in
 * green. Slider positions run from 0 to 1, and InitSettings and WriteSettings convert between
 * those and the preset's units. Music and sound volume are applied live through slider events,
 * while every other setting is applied and stored only by WriteSettings.
 */
using UnityEngine;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
	public class UiMainMenuOptionsDialogView : UiBaseControllers.UiBaseDialogView
	{
		// Unity references
		public UiMenuButton VideoCatButton;
		public UiMenuButton AudioCatButton;
		public UiMenuButton ControlsCatButton;
		public UIGrid VideoOptGrid;
		public UIGrid AudioOptGrid;
		public UIGrid ControlOptGrid;
		public UiMenuButton SaveButton;
		public UiMenuButton BackButton;

		// private local variables
		private UiMenuSlider _videoQuality;
		private UiMenuSlider _drawDistance;
		private UiMenuSlider _grassAmount;
		private UiMenuSlider _waterQuality;
		private UiMenuSlider _sunShafts;
		private UiMenuSlider _musicVolume;
		private UiMenuSlider _soundVolume;
		private UiMenuSlider _controlSensivity;

		/// <summary>
		/// These hold cached settings in preset units; the int fields are discrete levels.
		/// </summary>
		private int _videoQualityValue;
		private int _waterQualityValue;
		private int _sunShaftsValue;
		private float _drawDistanceValue;
		private float _grassAmountValue;
		private float _musicVolumeValue;
		private float _soundVolumeValue;
		private float _controlSensivityValue;

		protected override void OnInitialize()
		{
			UIEventListener.Get(VideoCatButton.gameObject).onClick = VideoCatButtonClicked;
			UIEventListener.Get(AudioCatButton.gameObject).onClick = AudioCatButtonClicked;
			UIEventListener.Get(ControlsCatButton.gameObject).onClick = ControlsCatButtonClicked;
			UIEventListener.Get(SaveButton.gameObject).onClick = SaveButtonClicked;
			UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;

			// Every slider is a new child instance of the SettingsScrollBar reference inside its
			// category grid. The grids are repositioned once all sliders are added.
			_videoQuality = Controllers.GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			// With N quality names the bar gets N-1 steps and MaxLevel N-2. For example, 6 names
			// give 5 steps at 0, 0.25 … 1, which map to levels 0 to 4.
			_videoQuality.MaxLevel = QualitySettings.names.Length - 2;
			_videoQuality.ScrollBar.numberOfSteps = QualitySettings.names.Length - 1;
			_videoQuality.Title.text = Localization.Get("video_options-quality");
			_videoQuality.LeftButtonTitle.text = Localization.Get("ui-low_fast");
			_videoQuality.RightButtonTitle.text = Localization.Get("ui-high_slow");

			_waterQuality = Controllers.GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			// Two steps make the bar a 0/1 switch, and WriteSettings truncates its value to an
			// int.
			_waterQuality.MaxLevel = 1;
			_waterQuality.ScrollBar.numberOfSteps = 2;
			_waterQuality.Title.text = Localization.Get("video_options-water_quality");
			_waterQuality.LeftButtonTitle.text = Localization.Get("ui-low_fast");
			_waterQuality.RightButtonTitle.text = Localization.Get("ui-high_slow");

			_sunShafts = Controllers.GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			_sunShafts.MaxLevel = 1;
			_sunShafts.ScrollBar.numberOfSteps = 2;
			_sunShafts.Title.text = Localization.Get("video_options-sun_shafts");
			_sunShafts.LeftButtonTitle.text = Localization.Get("ui-off");
			_sunShafts.RightButtonTitle.text = Localization.Get("ui-on");

			// Draw distance and grass get no step count or MaxLevel here, so they keep whatever
			// the reference provides and are stored as raw 0-to-1 values.
			_drawDistance = Controllers.GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			_drawDistance.Title.text = Localization.Get("video_options-draw_distance");
			_drawDistance.LeftButtonTitle.text = Localization.Get("ui-min");
			_drawDistance.RightButtonTitle.text = Localization.Get("ui-max");

			_grassAmount = Controllers.GameResourcesManager.AddChildFromReference(VideoOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			_grassAmount.Title.text = Localization.Get("video_options-grass_amount");
			_grassAmount.LeftButtonTitle.text = Localization.Get("ui-min");
			_grassAmount.RightButtonTitle.text = Localization.Get("ui-max");

			_musicVolume = Controllers.GameResourcesManager.AddChildFromReference(AudioOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			_musicVolume.Title.text = Localization.Get("audio_options-music_volume");
			_musicVolume.LeftButtonTitle.text = Localization.Get("ui-min");
			_musicVolume.RightButtonTitle.text = Localization.Get("ui-max");
			// Volume changes reach the sound manager while the slider moves, before Save is
			// pressed.
			_musicVolume.OnSliderValueChange += (musVolume) =>
			                                       {
			                                           GameManager.SoundManager.SetCommonMusicVolume(musVolume);
			                                       };

			_soundVolume = Controllers.GameResourcesManager.AddChildFromReference(AudioOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			_soundVolume.Title.text = Localization.Get("audio_options-sound_volume");
			_soundVolume.LeftButtonTitle.text = Localization.Get("ui-min");
			_soundVolume.RightButtonTitle.text = Localization.Get("ui-max");
			_soundVolume.OnSliderValueChange+=(soundVolume) =>
			{
				GameManager.SoundManager.SetCommonFxVolume(soundVolume);
			};

			_controlSensivity = Controllers.GameResourcesManager.AddChildFromReference(ControlOptGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
			_controlSensivity.Title.text = Localization.Get("control_options-control_sensivity");
			_controlSensivity.LeftButtonTitle.text = Localization.Get("ui-min");
			_controlSensivity.RightButtonTitle.text = Localization.Get("ui-max");

			// repositionNow makes each NGUI grid lay out its newly added children.
			VideoOptGrid.repositionNow = true;
			AudioOptGrid.repositionNow = true;
			ControlOptGrid.repositionNow = true;

			// Order matters here: the sliders must exist before InitSettings writes to them. The
			// video tab is shown first.
			VideoCatButtonClicked(null);
			InitSettings();
		}

		private void InitSettings()
		{
			SettingsManager preferences = GameManager.DataManager.SettingsManager;

			_videoQualityValue = preferences.CurrentPreset.GraphicsQuality;
			// This converts level to position. For example, GraphicsQuality 2 with 6 quality names
			// gives 2/4 = 0.5.
			_videoQuality.ScrollBar.value = _videoQualityValue / (float)(QualitySettings.names.Length - 2);
			_waterQualityValue = preferences.CurrentPreset.WaterQuality;
			_waterQuality.ScrollBar.value = _waterQualityValue;
			_sunShaftsValue = preferences.CurrentPreset.SunShafts;
			_sunShafts.ScrollBar.value = _sunShaftsValue;
			_drawDistanceValue = preferences.CurrentPreset.DrawDistance;
			_drawDistance.ScrollBar.value = _drawDistanceValue;
			_grassAmountValue = preferences.CurrentPreset.GrassAmount;
			_grassAmount.ScrollBar.value = _grassAmountValue;
			_musicVolumeValue = preferences.CurrentPreset.MusicVolume;
			_musicVolume.ScrollBar.value = _musicVolumeValue;
			_soundVolumeValue = preferences.CurrentPreset.SoundVolume;
			_soundVolume.ScrollBar.value = _soundVolumeValue;
			// Sensitivity is stored on a 0-to-4 scale and shown on 0 to 1, so 2 becomes 0.5.
			// WriteSettings multiplies by 4 to convert back.
			_controlSensivityValue = preferences.CurrentPreset.ControlSensivity/4;
			_controlSensivity.ScrollBar.value = _controlSensivityValue/1.0f;

			// The level is read back through the bar and applied straight away, so the quality in
			// force matches the step the bar actually shows.
			float videoQualityScrollBarValue = _videoQuality.ScrollBar.value;
			_videoQualityValue = (int)(videoQualityScrollBarValue * (QualitySettings.names.Length - 2));
			QualitySettings.SetQualityLevel(_videoQualityValue);
		}

		private void WriteSettings()
		{
			float videoQualityScrollBarValue = _videoQuality.ScrollBar.value;
			_videoQualityValue = (int)(videoQualityScrollBarValue * (QualitySettings.names.Length - 2));
			// false leaves out quality changes that Unity treats as expensive, such as
			// anti-aliasing.
			QualitySettings.SetQualityLevel(_videoQualityValue, false);

			// Grass density is applied live only when a terrain is active. The value is stored in
			// the preset either way.
			if (Terrain.activeTerrain != null)
			{
				Terrain.activeTerrain.detailObjectDensity = _grassAmount.ScrollBar.value;
			}
			_waterQualityValue = (int) _waterQuality.ScrollBar.value;
			_sunShaftsValue = (int) _sunShafts.ScrollBar.value;

			SettingsManager preferences = GameManager.DataManager.SettingsManager;
			preferences.CurrentPreset.GraphicsQuality = _videoQualityValue;
			preferences.CurrentPreset.WaterQuality = _waterQualityValue;
			preferences.CurrentPreset.SunShafts = _sunShaftsValue;
			preferences.CurrentPreset.DrawDistance = _drawDistance.ScrollBar.value;
			preferences.CurrentPreset.GrassAmount = _grassAmount.ScrollBar.value;
			preferences.CurrentPreset.MusicVolume = _musicVolume.ScrollBar.value;
			preferences.CurrentPreset.SoundVolume = _soundVolume.ScrollBar.value;
			preferences.CurrentPreset.ControlSensivity = _controlSensivity.ScrollBar.value*4;
			// This runs after every preset field has been written from the sliders.
			preferences.SendSettings();
		}

		private void VideoCatButtonClicked(GameObject go)
		{
			VideoOptGrid.gameObject.SetActive(true);
			AudioOptGrid.gameObject.SetActive(false);
			ControlOptGrid.gameObject.SetActive(false);
			SelectButton(VideoCatButton);
		}

		private void AudioCatButtonClicked(GameObject go)
		{
			VideoOptGrid.gameObject.SetActive(false);
			AudioOptGrid.gameObject.SetActive(true);
			ControlOptGrid.gameObject.SetActive(false);
			SelectButton(AudioCatButton);
		}

		private void ControlsCatButtonClicked(GameObject go)
		{
			VideoOptGrid.gameObject.SetActive(false);
			AudioOptGrid.gameObject.SetActive(false);
			ControlOptGrid.gameObject.SetActive(true);
			SelectButton(ControlsCatButton);
		}

		private void SaveButtonClicked(GameObject go)
		{
			WriteSettings();
		}

		/// <summary>
		/// Back does not call WriteSettings, so slider moves other than the live volume changes are
		/// neither applied nor stored.
		/// </summary>
		private void BackButtonClicked(GameObject go)
		{
			GameManager.DisplayManager.SetScreenViewMode("ShowMainMenuButtons");
			Close();
		}

		/// <summary>
		/// Greys all three category labels, then colours the chosen one green, so exactly one is
		/// highlighted.
		/// </summary>
		private void SelectButton(UiMenuButton button)
		{
			VideoCatButton.Label.color = Color.grey;
			AudioCatButton.Label.color = Color.grey;
			ControlsCatButton.Label.color = Color.grey;
			button.Label.color = Color.green;
		}
	}
}
