/*
 * Drives the joystick-controlled ship each frame. Move input becomes decaying momentum clamped to
 * the 0–49.5 field, and fire input sets the facing and raises TrySpawningBullet once the cooldown
 * ends. The facing turns toward its target at a limited rate. Experience gains refresh the level
 * text, the upgrade panel and an animated progress bar through GuiControl. Once TakeDamage sets
 * isDead, MyUpdate does nothing until SetPlayerStartValues clears it.
 */
using UnityEngine;
using System;

public class PlayerControl : Player {

	public Transform tr1,tr2,tr3;
	public float MovementSpeed = 2f;

	public BulletObj playerBulletObj = new BulletObj();
	private BulletObj playerBullerDefault = new BulletObj();
	private float TurnRate = 750f, MoveDecay = 0.96f;
	private Transform _mainCameraTransform, _transform, _weaponTransform;
	private Vector3 inputVectorForMove;
	private Vector2 forceVector;
	private float fireTime;
	private bool showLevelBarAnim;
	private int levelBeforeEarnEx;
	private float targetLevelBarFill;
	public PlayerControl() {
	}

	public override void MyUpdate () {
		if (isDead)
			return;
		fireTime -= Time.deltaTime;
		myStats.HealthGain (Time.deltaTime);

		// level up bar from 0 to new progresses with animation
		if (showLevelBarAnim) {
			// Moves the fill one unit per second toward targetLevelBarFill and snaps to it within
			// 0.05, so a fixed step can't swing back and forth across the target.
			GuiControl.instance.playerLevelProgressBar.fillAmount += GuiControl.instance.playerLevelProgressBar.fillAmount < targetLevelBarFill ? Time.deltaTime : -Time.deltaTime;
			
			if (Mathf.Abs( GuiControl.instance.playerLevelProgressBar.fillAmount - targetLevelBarFill) < 0.05f) {
				GuiControl.instance.playerLevelProgressBar.fillAmount = targetLevelBarFill;
				showLevelBarAnim = false;
			}
		}
		inputVectorForMove = MoveJoystick.direction;
		if (inputVectorForMove.sqrMagnitude > 0.001f) {
			forceVector = new Vector2(inputVectorForMove.x,inputVectorForMove.y);
			// Higher levels get a weaker push: 1.4 below level 15, 1.3 below 30, 1.2 below 45,
			// then 1.1.
			forceVector = forceVector *  (myStats.level < 15 ? 1.4f : (myStats.level < 30 ? 1.3f : (myStats.level < 45 ? 1.2f : 1.1f)));
		
			inputVectorForMove *=  50;
			AddToMoveVector(forceVector);
		}
		if(FireJoystick.isDown)
		{
			// The joystick angle minus 90 can be negative, which is why the turn check below wraps
			// TargetForward with mod.
			RotateTowards(FireJoystick.angle - 90);
			if(fireTime <= 0) {
				TrySpawningBullet = true;
				fireTime = myStats.bulletObj.fireTime;
			}
		}
		Position += MoveVector * Time.deltaTime;
		Position.x = Mathf.Clamp (Position.x,0, 49.5f);
		Position.y = Mathf.Clamp (Position.y,0, 49.5f);
		MoveVector *= MoveDecay;

		if(ForwardAngle != mod(TargetForward,360))
		{
			float fullDelta = Mathf.DeltaAngle(ForwardAngle, TargetForward);
			// Turns along the shortest arc by at most TurnRate × deltaTime degrees, e.g. 750 ×
			// 0.02 = 15 at 50 fps, then wraps into [0, 360).
			float delta = Mathf.Min(Mathf.Abs(fullDelta), TurnRate * Time.deltaTime) * Mathf.Sign(fullDelta);
			ForwardAngle += delta;
			ForwardAngle = mod(ForwardAngle,360);
		}

		if(ShootDelay > 0) {
			ShootDelay -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Floored modulo that stays non-negative for positive b: mod(-30, 360) = -30 - 360 ×
	/// floor(-0.083) = 330.
	/// </summary>
	private float mod(float a,float b) {
		return a - b * Mathf.Floor(a/b);
	}

	public void RotateTowards(float target)
	{
		TargetForward = target;
	}

	public override void EarnExp(int earnedExp){
		myStats.AddExp(earnedExp);
		SetUsableUpgrade();
		ShowLevelProgresAnim();
	}

	public override void TakeDamage(float damageToMe){
		myStats.live = Mathf.Max (myStats.live - damageToMe, 0);
		if (myStats.live <= 0) {
			isDead = true;
		}
	}

	public void SetUsableUpgrade(){
		// Unspent points are level minus usedUpGradeCount. Both start at 1, so none show at first,
		// and the panel hides once both reach 60.
		if (myStats.level > myStats.usedUpGradeCount) {
			if(myStats.level >= 60 && myStats.usedUpGradeCount >= 60){
				GuiControl.instance.SetUpGradePanel(false);
				return;
			}
			GuiControl.instance.usableUpgradeTxt.text = "X " +  (myStats.level - myStats.usedUpGradeCount).ToString();
			GuiControl.instance.SetUpGradePanel(true);
		} else {
			GuiControl.instance.SetUpGradePanel(false);
		}
	}

	public void ShowLevelProgresAnim(){
		
		GuiControl.instance.playerLevelTxt.text =  "Lvl. " + myStats.level.ToString ();

		int totalExpToNextLevel = 0;
		for (int i = 0; i < myStats.level; i++) {
			if (i < GameManager.instance.levelLimits.Count)
				totalExpToNextLevel += GameManager.instance.levelLimits [i];
			else
				totalExpToNextLevel += GameManager.instance.levelLimits [GameManager.instance.levelLimits.Count - 1] ;
		}
		int levelStartExp = totalExpToNextLevel - (myStats.level - 1 < GameManager.instance.levelLimits.Count ? GameManager.instance.levelLimits[myStats.level - 1]: GameManager.instance.levelLimits[GameManager.instance.levelLimits.Count - 1] );
		// Fill is progress within the current level. With limits 10, 20, 30, level 2 and 15 total
		// experience, the sum is 30, the level starts at 30 - 20 = 10, and fill is (15 - 10) / 20
		// = 0.25.
		targetLevelBarFill = (float)(myStats.totalExp - levelStartExp) / GameManager.instance.levelLimits[myStats.level < GameManager.instance.levelLimits.Count? myStats.level - 1 : GameManager.instance.levelLimits.Count - 1   ]  ;
		showLevelBarAnim = true;
	}

	public override void SetPlayerStartValues(){
		myStats.ResetPlayerStats ();
		myStats.ChanegGunType (GunTypes.defaultGun);
		isDead = false;
		GuiControl.instance.playerLevelProgressBar.fillAmount = 0.01f;
		GuiControl.instance.playerLevelTxt.text = "Lvl. " + myStats.level.ToString ();
		GuiControl.instance.SetUpgradeProgresBars ();
	}

	public override bool IsPlayer(){
		return true;
	}

}
