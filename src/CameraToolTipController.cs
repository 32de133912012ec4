/*
 * Shows timed tooltips driven by a StateMachine whose callbacks run from Update. Two seconds after
 * Start, it shows the model-creation tip. That tip stays until its display time has passed and
 * MultiModelManager has a current model container. After that, random tips from LocKeys_Tips
 * alternate with hidden gaps. ShowToolTip and HideToolTip set the timers and IsDisplayingTip that
 * the update callbacks count down.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CameraToolTipController : MonoBehaviour
{
	public enum States
	{
		None = -1,
		ShowModelCreationTip = 0, 
		ShowRandomToolTips = 1,
	}

	public const string LocKey_ModelCreation = "Camera_ToolTip_ModelCreation";

	private const float TimeBeforeCreationTipsDisplay = 2.0f;

	public static readonly List<string> LocKeys_Tips = new List<string>
	{
		"Camera_ToolTip_AddModels",
		"Camera_ToolTip_Zoom",
		"Camera_ToolTip_Rotate", 
		"Camera_ToolTip_Drag",
	};

	private const float MinHiddenTipsTime = 6.0f; 
	private const float MaxHiddenTipsTime = 10.0f;
	
	private const float MinShowTipsTime = 3.0f; 
	private const float MaxShowTipsTime = 4.0f;

	public TweenAlpha ToolTipTweener;
	public UILabel TipLabel;

	public bool IsDisplayingTip
	{
		get;
		private set;
	}

	private float hideTimer;
	private float displayTimer;

	private StateMachine stateMachine = new StateMachine();

	private void Awake()
	{
		ToolTipTweener.ResetToBeginning();
		IsDisplayingTip = false;
	}

	private void Start()
	{
		// None has no callbacks, so nothing runs during the initial two-second wait.
		stateMachine.AddState((int)States.None);
		stateMachine.AddState((int)States.ShowModelCreationTip, OnEnter_ModelCreationTip, Update_ModelCreationTip);
		stateMachine.AddState((int)States.ShowRandomToolTips, null, Update_RandomToolTip);

		setState(States.None);

		StartCoroutine( ChangeToCreationTip_IE() );
	}
	
	private IEnumerator ChangeToCreationTip_IE()
	{
		yield return new WaitForSeconds( TimeBeforeCreationTipsDisplay );

		setState(States.ShowModelCreationTip);
	}

	private void setState(States newState)
	{
		stateMachine.SetState((int)newState, false);
	}

	private void OnEnter_ModelCreationTip()
	{
		ShowToolTip(LocKey_ModelCreation);
	}

	private void Update_ModelCreationTip()
	{
		displayTimer -= Time.deltaTime;
		// The tip stays up past its display time until a model container exists.
		if (displayTimer <= 0 && MultiModelManager.GetInstance.CurrentModelContainer != null)
		{
			HideToolTip();
			// HideToolTip has just set hideTimer to between 6 and 10 seconds, so the first random
			// tip comes after that gap.
			setState(States.ShowRandomToolTips);
		}
	}
	
	private void Update_RandomToolTip()
	{
		if (!IsDisplayingTip)
		{
			hideTimer -= Time.deltaTime;
			if (hideTimer <= 0)
			{
				showRandomTip();
			}
		}
		else
		{
			displayTimer -= Time.deltaTime;
			if (displayTimer <= 0)
			{
				HideToolTip();
			}
		}
	}

	private void showRandomTip()
	{
		// The integer Random.Range excludes its maximum, so the index runs from 0 to Count-1 and
		// covers all four keys.
		var tipLocKey = LocKeys_Tips[Random.Range(0, LocKeys_Tips.Count)];

		ShowToolTip(tipLocKey);
	}

	private void ShowToolTip(string tipLocKey)
	{
		IsDisplayingTip = true;
		// The float Random.Range gives a display time between 3 and 4 seconds.
		displayTimer = Random.Range(MinShowTipsTime, MaxShowTipsTime);

		ToolTipTweener.gameObject.SetActive(true);
		TipLabel.text = Localization.Get(tipLocKey);

		ToolTipTweener.PlayForward();
	}
	
	private void HideToolTip()
	{
		ToolTipTweener.PlayReverse();
		hideTimer = Random.Range(MinHiddenTipsTime, MaxHiddenTipsTime);
		IsDisplayingTip = false;
	}
	
	private void Update()
	{
		stateMachine.Update();
	}
}
