/*
 * UI view for one daily bonus entry. Init stores the model, writes its gift into every label (a
 * gift of 50 reads "+50$") and calls UpdateState. UpdateState then activates exactly one of the
 * Past, Now and Future objects to match the model's state.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
public class DailyBonusController : MonoBehaviour
{
	public DailyBonusModel Model;

	public GameObject GetBonusButton;

	public GameObject Past;
	public GameObject Now;
	public GameObject Future;

	[SerializeField]
	public UILabel[] MoneysLabels;
	public Animator SpriteAnimator;
	public void Init(DailyBonusModel model)
	{
		Model = model;
		for (int i = 0; i < MoneysLabels.Length; i++)
		{
			MoneysLabels[i].text = "+" + Model.Gift + "$";
		}
		UpdateState();
	}

	public void UpdateState()
	{
		switch (Model.State)
		{
			case DailyBonusState.Past:
				Past.SetActive(true);
				Now.SetActive(false);
				Future.SetActive(false);
				break;
			// A taken bonus is shown the same way as a past one.
			case DailyBonusState.Taked:
				Past.SetActive(true);
				Now.SetActive(false);
				Future.SetActive(false);
				break;
			case DailyBonusState.Now:
				Past.SetActive(false);
				Now.SetActive(true);
				Future.SetActive(false);
				break;
			case DailyBonusState.Future:
				Past.SetActive(false);
				Now.SetActive(false);
				Future.SetActive(true);
				break;
			default:
				// Any state outside the four handled values throws.
				throw new System.ArgumentOutOfRangeException();
		}
	}

	public void StartGetBonusAnimation()
	{
		SpriteAnimator.Play(0);
	}
}
}
