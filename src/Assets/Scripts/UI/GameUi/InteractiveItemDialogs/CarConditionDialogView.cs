/*
 * Shows the condition of one car through nine part widgets, each rendering its own CarPartType
 * from the same car controller. OnInitialize only hooks the close button. The widgets show nothing
 * for a car until Refresh is called with its controller. Each later Refresh replaces the stored
 * controller and redraws all nine widgets.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.UI.GameUi.GameWidgets;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.InteractiveItemDialogs
{
	public class CarConditionDialogView : UiBaseDialogView
	{
		// Unity references
		public GameObject CloseWindowButton;
		public UiCarPartWidget OilWidget;
		public UiCarPartWidget BeltsWidget;
		public UiCarPartWidget SparkPlugsWidget;
		public UiCarPartWidget GasolineWidget;
		public UiCarPartWidget BodyWidget;
		public UiCarPartWidget LeftFrontWheelWidget;
		public UiCarPartWidget RightFrontWheelWidget;
		public UiCarPartWidget LeftRearWheelWidget;
		public UiCarPartWidget RightRearWheelWidget;

		// private local variables
		private OihCarController _carController;

		protected override void OnInitialize()
		{
			UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
		}

		/// <summary>
		/// The controller is stored first because RefreshWidgets reads it from the field, not from
		/// a parameter.
		/// </summary>
		public void Refresh(OihCarController carController)
		{
			_carController = carController;
			RefreshWidgets();
		}

		private void RefreshWidgets()
		{
			OilWidget.RefreshCarData(_carController, CarPartType.Oil);
			BeltsWidget.RefreshCarData(_carController, CarPartType.Belts);
			SparkPlugsWidget.RefreshCarData(_carController, CarPartType.SparkPlugs);
			GasolineWidget.RefreshCarData(_carController, CarPartType.Gasoline);
			BodyWidget.RefreshCarData(_carController, CarPartType.Body);
			LeftFrontWheelWidget.RefreshCarData(_carController, CarPartType.FrontLeftWheel);
			RightFrontWheelWidget.RefreshCarData(_carController, CarPartType.FrontRightWheel);
			LeftRearWheelWidget.RefreshCarData(_carController, CarPartType.RearLeftWheel);
			RightRearWheelWidget.RefreshCarData(_carController, CarPartType.RearRightWheel);
		}

		private void OnCloseClicked(GameObject go)
		{
			// Close is inherited from the base dialog view.
			Close();
		}
	}
}
