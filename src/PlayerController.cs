/*
 * Runs one player creature. Update drains, refills and caps health, energy, food and dust, redraws
 * the UI bars, and handles levelling, eating, death and mission goals, while FixedUpdate moves and
 * turns the player from gm.JoyPos. Public button handlers (attack, swipe, back attack, heal, run,
 * eat, jump, fly, ground) spend energy and set the countdowns eatf, attackf, attackfBack and jumpf
 * along with the integer animstate. AnimUpdate counts those timers down and maps animstate onto a
 * legacy Animation clip. Most per-frame work runs only while gm.gameState is Play, and Awake sets
 * gm before Start reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using uHZD;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Cache behind Instance; it stays null until the first lookup or creation.
	/// </summary>
	private static PlayerController _instance;
	public bool oneDeath;
	public GameObject player;
	public float runSpeed;
	public float speedFocus;
	public float turnSpeed;
	public float attackSpeed;
	public Transform trForward;
	public Transform trCenter;
	public bool isNonDust;
	public float speedTimer;
	public int healthMax;
	public int healthCurrent;
	public int energyMax;
	public int energyCurrent;
	public int foodMax;
	public int foodCurrent;
	public int dustMax;
	public int dustCurrent;
	PlayerType playerType;
	int hpCheck;

	public int Damage;

	public Image barHealth, barEnergy, barFood, barDust;
	public Text counterLEVEL;
	public PlayerTriggerCollider PTC, PTCBack;
	public GameObject btnFood;
	public Animation anim;
	public Animator animatr;
	public int animstate;
	public Text TEXTMISS;
	public Text TEXTINFO;
	Vector3 trforlocalscale;
	GameManager gm;
	float maxspeed;
	float eattimer, eatf;
	public float attacktimer;
	float attackf, attackfBack;
	float tenergy;
	bool swimbool;
	float foodTimer,trForwardTimer,oot,jumpf;
	public float jumptimer;
	public bool inair;
	public Transform trJump;
	public float jumpSpeed;
	public GameObject btnFly;
	public GameObject btnGround;
	public GameObject Dust;
	public bool isGround;
	public fadeStats inHp;
	public fadeStats ibEn;
	public fadeStats inFd;
	public fadeStats inWt;
	public fadeStats inDu;
	public GameObject[] animals;
	ParticleSystem ptcl;

	public Button btnHeal, btnSwipe, btnBeckAttack;
	public Transform stPos;
	public GBNHZshow lanridor;

	public int currentWofs, currentEat, currentLevel,currentHair,currentBear,currentColor,currentHorse,currentChild,currentFox,currentStag;

	Vector3 vel;
	bool isJump; 
	public string[] stayAnims;
	public GameObject FadeDeath;

	float XPforRun;

	int txt;

	bool ColliderCheck,EatfCheck,DestroyCheck;
	public GameObject[] corns;
	public float runSpeed_multiplier = 1.0f;
	public float dust_multiplier     = 1.0f;
	public float dmg_multiplier      = 1.0f;
	Rigidbody rbpl;

	/// <summary>
	/// Uses a PlayerController already in the scene if there is one, otherwise adds one to a new
	/// GameObject; the result is cached, so the scene search repeats only while nothing has been
	/// found.
	/// </summary>
	public static PlayerController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlayerController>();
				if (_instance == null)
				{
					GameObject go = new GameObject("PlayerController");
					_instance = go.AddComponent<PlayerController>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Switches to flight: MovePlayer then turns gravity off and takes the bird branch, and with
	/// isGround false UpdateMovement spends dust instead of regenerating energy.
	/// </summary>
	public void Fly()
	{
		playerType = PlayerType.Bird;
		btnFly.SetActive(false);
		btnGround.SetActive(true);
		isGround = false;
		animatr.SetFloat("fly",0.1f);
		Dust.SetActive(true);
	}
	//-----------------------
	public void Ground()
	{
		// Undoes Fly; Update also calls this itself once dust is gone and the player has sunk
		// below height 757.
		playerType = PlayerType.Ground;
		btnFly.SetActive(true);
		btnGround.SetActive(false);
		isGround = true;
		animatr.SetFloat("fly",0);
		Dust.SetActive(false);
	}

	//-----------------
	public void SoundPlay(string s)
	{
		// The sound is looked up by GameObject name on every call, so the name must match a scene
		// object carrying an AudioSource, or GameObject.Find returns null and the call throws.
		GameObject.Find (s).GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// These accessors read and write gm.playerInfo directly, with no clamping.
	/// </summary>
	public int GetXP()
	{
		return gm.playerInfo.XP;
	}
	//------------
	public void SetXP(int x)
	{
		gm.playerInfo.XP = x;
	}
	public int GetPLEVEL()
	{
		return gm.playerInfo.PLEVEL;
	}
	//------------
	public void SetPLEVEL(int x)
	{
		gm.playerInfo.PLEVEL = x;
	}

	//-----------------------
	public void PlayerRun()
	{
		// Costs 10 energy and sets speedFocus to 2 for 5 seconds; Update counts speedTimer down
		// and puts speedFocus back to 1. With less than 10 energy the call does nothing.
		if (energyCurrent >= 10)
		{
			energyCurrent -= 10;
			speedFocus = 2.0f;
			speedTimer = 5.0f;
		}
	}

	//-----------------------
	public void SpellHeal()
	{
		// Needs 80 energy. It restores half of healthMax using integer division (healthMax 75
		// gives 37) and caps the result at healthMax.
		if (energyCurrent >= 80)
		{
			healthCurrent += healthMax/2;
			energyCurrent -= 80;
			if (energyCurrent < 0)
			{
				energyCurrent = 0;
			}

			if (healthCurrent > healthMax) healthCurrent = healthMax;
		}
	}

	//-----------------------
	public void SpellBeckAttack()
	{
		// Allowed only while no eat or front attack is running. Damage lands at once if PTCBack
		// currently reports an object tagged Animal: twice Damage times dmg_multiplier, so Damage
		// 10 with multiplier 1.5 removes 30 health.
		if(eatf==0 && attackf==0)
		{
			if (energyCurrent >= 25) {
				SoundPlay ("soundPlayerAttack");
				energyCurrent -= 25;
				if (energyCurrent < 0) {
					energyCurrent = 0;
				}
				attackfBack = attacktimer;

				// attackfBack has just been set to attacktimer (0.8 after Awake), so with the
				// default timer this 0.2 check passes on every call.
				if (attackfBack > 0.2 && PTCBack.coltag == "Animal") {
					if (PTCBack.colobj != null) {
						PTCBack.colobj.GetComponent<BotController> ().healthCurrent -= (Damage * 2) * dmg_multiplier;
					}
					SoundPlay ("soundPunch");
				}
				// In AnimUpdate, attackfBack keeps animstate at 6 until it reaches zero.
				animstate = 6;
			}
		}
	}

	//-----------------------
	public void SpellSwipe()
	{
		// Like PlayerAttack, but it needs and spends 45 energy, deals double damage and lunges the
		// rigidbody forward at attackSpeed.
		if (energyCurrent >= 45 && eatf==0 && attackf ==0) {
			SoundPlay ("soundPlayerAttack");
			energyCurrent -= 45;
			if (energyCurrent < 0) {
				energyCurrent = 0;
			}
			attackf = attacktimer;

			if (attackf > 0.2 && PTC.coltag == "Animal") {
				if (PTC.colobj != null) {
					PTC.colobj.GetComponent<BotController> ().healthCurrent -= (Damage * 2) * dmg_multiplier;
				}
				SoundPlay ("soundPunch");
			}
			animstate = 4;
			player.GetComponent<Rigidbody> ().velocity = player.transform.forward * attackSpeed;
		}
	}

	//-----------------------
	public void RotatePlayer()
	{
		// Turning changes animstate only when no eat or attack timer is running and the stick is
		// close to neutral vertically. Both x ranges give the same result: 5 on the ground and 8
		// in flight.
		if (eatf == 0 && attackf == 0 && Mathf.Abs (gm.JoyPos.y) < 0.1f) {
			if (Mathf.Abs (gm.JoyPos.x) < 0.6f) {
				if (playerType == PlayerType.Ground) {
					animstate = 5;
				} else {
					animstate = 8;
				}
			} else {
				if (playerType == PlayerType.Ground) {
					animstate = 5;
				} else {
					animstate = 8;
				}
			}
		}
		// The turn is applied on every call, whatever the timers are. Because it is called from
		// FixedUpdate, turnSpeed × 2 × stick x is degrees per physics step.
		player.transform.Rotate (new Vector3 (0, gm.JoyPos.x * turnSpeed * 2.0f, 0));
	}

	//-----------------------
	public void MovePlayer()
	{  
		// In flight the player drifts forward on every call: 2 × runSpeed with dust, 0.1 ×
		// runSpeed once isNonDust is set. Stick up climbs, stick below -0.2 dives, and values from
		// -0.2 to 0 only drift.
		if (playerType == PlayerType.Bird) {
			player.GetComponent<Rigidbody> ().useGravity = false;
			if (isNonDust) {
				player.transform.Translate (0.1f*transform.forward * runSpeed * Time.deltaTime);
			} else {
				player.transform.Translate (2f*transform.forward * runSpeed * Time.deltaTime);
			}
			if (eatf == 0 && attackf == 0) {
				if (gm.JoyPos.y > 0.8f) {
					animstate = 6;
				}

				if (gm.JoyPos.y > 0f) {
					animstate = 6;
					if (isNonDust) {
						player.transform.Translate (0.5f * Vector3.up * runSpeed * 0.3f * Time.deltaTime * gm.JoyPos.y);
						player.transform.Translate (0.5f * transform.forward * 2.0f *	runSpeed * Time.deltaTime * gm.JoyPos.y * 0.2f);
					} else {
						player.transform.Translate (Vector3.up * runSpeed * 0.3f * Time.deltaTime * gm.JoyPos.y);
						player.transform.Translate (transform.forward * 2.0f * runSpeed * Time.deltaTime * gm.JoyPos.y * 0.2f);
					}
				} else if (gm.JoyPos.y < -0.2f) {
					animstate = 6;
					player.transform.Translate (Vector3.down * runSpeed * 0.8f * Time.deltaTime * -gm.JoyPos.y);
					// While diving, the vertical rigidbody velocity is forced to -0.17 × runSpeed
					// on top of the downward Translate.
					rbpl.velocity = new Vector3 (rbpl.velocity.x, runSpeed * -0.17f , rbpl.velocity.z);
					player.transform.Translate (transform.forward * 2.0f * runSpeed * Time.deltaTime * -gm.JoyPos.y * 0.2f);
				}
			}
		} else {
			// vel starts from zero on each call. Stick above 0.8 runs at 1.5 × runSpeed, a smaller
			// forward push walks at runSpeed / 1.5, and backward moves at a third; speedFocus from
			// PlayerRun multiplies all three.
			if (playerType == PlayerType.Ground) {
				if (eatf == 0 && attackf == 0) {
					vel = Vector3.zero;
					player.GetComponent<Rigidbody> ().useGravity = true;
					if (gm.JoyPos.y > 0.8f) {
						animstate = 1;
						// With runSpeed 6, stick 1 and speedFocus 1, one step is 6 × 1.5 ×
						// fixedDeltaTime (0.02 by default) = 0.18 units.
						vel += transform.forward * (runSpeed * 3f / 2f) * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus;
					} else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0f) {
						animstate = 2;
						vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus / 1.5f;
					} else if (gm.JoyPos.y < 0f) {
						animstate = 5;
						vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y / 3f * speedFocus;
					}
					// XPforRun grows only while vel is nonzero, and each full second of movement
					// grants 5 XP.
					if (vel != Vector3.zero) {
						XPforRun += Time.deltaTime;
					}
					if (XPforRun > 1f) {
						XPforRun = 0;
						gm.playerInfo.XP += 5;
					}
					player.transform.Translate (vel);
				}
			}
		}
	}

	//-----------------------
	public void PlayerAttack() 
	{
		// Costs 5 energy, but unlike the spells it also fires with less than that, clamping energy
		// at zero. It hits whatever PTC reports as Animal for Damage × dmg_multiplier, taken off
		// BotController.healthCurrent.
		if(eatf==0 && attackf==0)
		{
			SoundPlay("soundPlayerAttack");
			energyCurrent-=5;
			if(energyCurrent<0)
			{
				energyCurrent = 0;
			}

			attackf=attacktimer;

			if(attackf>0.2 && PTC.coltag=="Animal")
			{
				if(PTC.colobj!=null)
				{
					PTC.colobj.GetComponent<BotController>().healthCurrent -= Damage * dmg_multiplier;
				}
				SoundPlay("soundPunch");
			}

			animstate = 4;
			// The lunge replaces the whole rigidbody velocity, vertical part included.
			player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
		}
	}

	//-----------------------
	public void PlayerFood()
	{
		// Eating can start only while the food button is visible, which AnimalEvents controls from
		// PTC contact. eatf = eattimer (2.0) and AnimUpdate drains it at 16 per second, so the eat
		// state lasts about 0.125 s.
		if (btnFood.activeSelf && eatf == 0 && attackf == 0)
		{
			animstate = 3;

			eatf = eattimer;
		}
	}
	//-----------------------
	public void PlayerJump()
	{             
		// Ignored while inair is true. The launch velocity is the offset to trJump times
		// jumpSpeed, so jump strength depends on where trJump sits relative to the player.
		if (!this.inair) {
			isJump=true;
			// jumpf (0.8 s from Awake) keeps animstate at 7 in AnimUpdate until it runs out.
			jumpf=jumptimer;
			SoundPlay("soundJump");
			player.GetComponent<Rigidbody> ().velocity = (trJump.position - player.transform.position) * jumpSpeed;
			if (isJump) {
				animstate = 7;
			}
		}
	}

	void Start()
	{
		isGround = true;
		// If any of these four keys exists, the hair goal (level 9) counts as done from the start.
		if (PlayerPrefs.HasKey ("CustomSkinCoin1") || PlayerPrefs.HasKey ("CustomSkinCoin2") || PlayerPrefs.HasKey ("CustomSkinCoin3") || PlayerPrefs.HasKey ("CustomSkinCoin4")) {
			currentHair++;
		}

		PlayerPrefs.SetInt ("CornLevel1", 1);
		// Skill_3_lvl reads as 0 when unset; an inspector dustMax of 20 with skill level 3 gives
		// 33, and dust starts full.
		dustMax = 10 + dustMax + PlayerPrefs.GetInt("Skill_3_lvl");
		dustCurrent = dustMax;
		// GameMode 0 is mission mode, and the goal text for each LevelCurrent matches the win
		// checks in UpdateMissionCheck. Levels outside 1–20 leave the text as it is, and other
		// modes show SURVIVE.
		if(gm.playerInfo.GameMode == 0)
		{
			if(gm.playerInfo.LevelCurrent == 1) 
			{TEXTMISS.text = "Eat 5 times";}
			else if(gm.playerInfo.LevelCurrent == 2) TEXTMISS.text = "Kill 1  bear";
			else if(gm.playerInfo.LevelCurrent == 3) TEXTMISS.text = "Kill 2  stags";
			else if(gm.playerInfo.LevelCurrent == 4) TEXTMISS.text = "Kill 3  wolfs";
			else if(gm.playerInfo.LevelCurrent == 5) TEXTMISS.text = "Eat 10 times";
			else if(gm.playerInfo.LevelCurrent == 6) TEXTMISS.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 7) TEXTMISS.text = "Kill 2 stags";
			else if(gm.playerInfo.LevelCurrent == 8) TEXTMISS.text = "Kill 2 bear";
			else if(gm.playerInfo.LevelCurrent == 9) TEXTMISS.text = "Buy a new hair";
			else if(gm.playerInfo.LevelCurrent == 10) TEXTMISS.text = "Eat 20 times";
			else if(gm.playerInfo.LevelCurrent == 11) TEXTMISS.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 12) TEXTMISS.text = "Kill 5 stags";
			else if(gm.playerInfo.LevelCurrent == 13) TEXTMISS.text = "Change color of hair";
			else if(gm.playerInfo.LevelCurrent == 14) TEXTMISS.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 15) TEXTMISS.text = "Kill 5 bears";
			else if(gm.playerInfo.LevelCurrent == 16) TEXTMISS.text = "Kill 10 stags";
			else if(gm.playerInfo.LevelCurrent == 17) TEXTMISS.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 18) TEXTMISS.text = "Kill 10 wolfs";
			else if(gm.playerInfo.LevelCurrent == 19) TEXTMISS.text = "Kill 10 bears";
			else if(gm.playerInfo.LevelCurrent == 20) TEXTMISS.text = "Kill 15 stags";
		}
		else
		{
			TEXTMISS.text = "SURVIVE";
		}
	}
	//-----------------------
	public void AnimalEvents()
	{
		// Runs every Play frame. The food button shows only while PTC touches a live object tagged
		// food or water; touching water grants nothing here.
		if (PTC.coltag == "food"|| PTC.coltag == "water")
		{
			if (PTC.colobj != null)
			{
				btnFood.SetActive (true);
				ColliderCheck = true;
				// Once eatf passes 0.2, shortly after PlayerFood, food is consumed: the counters
				// and stats go up, 20 XP is added, the object is destroyed and PTC is cleared.
				// Stat overflow is capped later in Update.
				if (eatf > 0.2f) 
				{
					EatfCheck = true;
					if (PTC.coltag == "food")
					{
						DestroyCheck = true;
						currentEat++;
						foodCurrent += 10;
						healthCurrent += 8;
						energyCurrent += 3;
						gm.playerInfo.XP += 20;
						Destroy (PTC.colobj);
						SoundPlay ("soundEat");
						// Clearing eatf ends the eat state at once rather than waiting for
						// AnimUpdate to drain it.
						eatf = 0;
						PTC.colobj = null;
						PTC.coltag = null;
					}
					btnFood.SetActive (false);
					// Every exit path turns PTC's BoxCollider back on.
					PTC.GetComponent<BoxCollider>().enabled = true;
				}
			}
			else
			{
				PTC.GetComponent<BoxCollider>().enabled = true;
				btnFood.SetActive (false);
			}
		}
		else
		{
			PTC.GetComponent<BoxCollider>().enabled = true;
			btnFood.SetActive (false);
		}
	}

	//-----------------------
	public void AnimUpdate()
	{
		// eatf drains 16 times faster than real time, and the attack timers drain at real time. A
		// running attack timer overwrites animstate every frame, and attackfBack is checked
		// second, so a back attack wins over a front one.
		eatf -= Time.deltaTime*16.0f;
		if(eatf<0f) eatf = 0;

		attackf -= Time.deltaTime;
		if (attackf < 0f) {
			attackf = 0;
		} else {
				animstate = 4;
		}

		attackfBack -= Time.deltaTime;
		if (attackfBack < 0f) {
			attackfBack = 0;
		} else {
			animstate = 6;
		}

		// Clip speed goes back to 1 every frame before the Run, GrazeA and Buck branches raise it.
		foreach(AnimationState state in anim)
		{
			state.speed = 1.0f;
		}
		// A jump overrides every other state for jumpf seconds.
		if (isJump) {
			jumpf -= Time.deltaTime;
			animstate = 7;
			if (jumpf<0) {
				jumpf = 0;
				isJump = false;
			}
		}


		// The clip changes only while health is above zero, so after death the last clip keeps
		// playing.
		if(healthCurrent>0)
		{
			// Meaning of animstate: 0 idle or fly, 1 run, 2 walk, 3 graze, 4 buck, 5 walk, 6 fly,
			// 7 run for the jump, 10 idle.
			if(animstate==0)
			{
				if(playerType == PlayerType.Ground)
				{
					if(!anim.IsPlaying("IdleA")){
						anim.CrossFade("IdleA");
					}
				}
				else
				{
					anim.CrossFade("Fly");
				}
			}
			else if(animstate==1)
			{
				anim.CrossFade("Run");
				foreach (AnimationState state in anim) {
					state.speed = 1.3f;
				}
			}
			else if(animstate==2)
			{
				anim.CrossFade("Walk");
			}
			else if(animstate==3)
			{
				foreach (AnimationState state in anim) {
					state.speed = 2.5f;
				}
				anim.CrossFade("GrazeA");
			}
			else if(animstate==10)
			{
				anim.CrossFade("IdleA");
			}
			else if(animstate==4)
			{
				foreach(AnimationState state in anim)
				{
					state.speed = 2.0f;
				}

				anim.CrossFade("Buck");
			}
			else if(animstate==5)
			{
				// Play switches clips at once, where CrossFade blends.
				anim.Play("Walk");
			}else if(animstate==6)
			{
				anim.Play("Fly");
				animatr.speed = 1f;
			}else if(animstate==7)
			{
				anim.Play("Run");
			}
		}
	}

	/// <summary>
	/// Lets other code force one stats tick; the tick still advances its timers by Time.deltaTime.
	/// </summary>
	public void UpdateStatsNow()
	{
		UpdateStats ();
	}

	void UpdateStats()
	{
		// trForward keeps its Awake scale, except that once a second its z scale drops to 0.01 for
		// that one frame.
		trForward.localScale = trforlocalscale;
		trForwardTimer+=Time.deltaTime;
		if(trForwardTimer>1f)
		{
			trForwardTimer = 0;
			trForward.localScale = new Vector3(trforlocalscale.x,trforlocalscale.y,0.01f);
		}

		// The threshold grows by 250 per level, so at PLEVEL 3 more than 1000 XP is needed. XP
		// then resets to 0, and any excess is lost.
		if(gm.playerInfo.XP > 250+gm.playerInfo.PLEVEL*250)
		{
			SoundPlay("soundLvl");

			PlayerPrefs.SetInt("AvailableSkillPoints",PlayerPrefs.GetInt("AvailableSkillPoints")+1);
			gm.playerInfo.PLEVEL++;
			// ShowNow on lanridor runs only while the game is not paused.
			if (Time.timeScale == 1) {
				lanridor.ShowNow ();
			}
			FindObjectOfType<LANRIDORFlurry> ().pSetEventKeyVal ("Player reached level ", gm.playerInfo.PLEVEL.ToString());

			// Every third level adds one to childAmount.
			if (gm.playerInfo.PLEVEL % 3 == 0)
				gm.playerInfo.childAmount++;
			currentLevel++;
			gm.playerInfo.XP = 0;
		}

		// Food drops by 2 every 4 seconds. At zero or below, each tick costs 1 health and starts
		// the FadeRed effect.
		foodTimer+=Time.deltaTime;
		if (foodTimer > 4)
		{
			foodTimer = 0;
			foodCurrent-=2;
			if(foodCurrent<=0)
			{
				healthCurrent--;
				inFd.sas = 3;
				GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
				foodCurrent = 0;
			}
		}
		counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
	}

	void UpdateMovement()
	{
		// Speed is recomputed every physics step from the integer energy percent ×
		// runSpeed_multiplier / 20, plus maxspeed. Full energy with multiplier 1 adds 5, and 50 of
		// 100 adds 2.5.
		runSpeed = ((energyCurrent * 100) / energyMax * runSpeed_multiplier)/20f + maxspeed;
		if (gm.JoyPos.x < 0f) 
		{
			RotatePlayer();
		}else if (gm.JoyPos.x > 0f)
		{
			RotatePlayer();
		}
		if(gm.JoyPos.x==0 && gm.JoyPos.y==0)
		{
			// The joystick backdrop is invisible at rest and faint while the stick is moved.
			GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1,1,1,0);
		}else{
			GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1,1,1,0.1f);
		}
		MovePlayer();
		// A neutral stick returns to idle unless the player is eating; running attack timers reset
		// animstate in AnimUpdate anyway.
		if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0) 
		{
			if (eatf == 0) {
				animstate = 0;
			}
		} 

		//energy
		tenergy+=Time.deltaTime;
		// At rest, every 0.15 s gives 2 energy on the ground or costs 1 dust in the air. Pushing
		// forward past 0.5 costs 1 energy (or 5 dust) per second. Other stick positions let
		// tenergy keep growing, so the next matching check fires at once.
		if(gm.JoyPos.y==0 && gm.JoyPos.x==0)
		{
			if(tenergy>0.15f)
			{
				tenergy = 0;
				if(isGround)
				{
					energyCurrent+=2;
				}
				else
				{
					dustCurrent--;
				}
				if(energyCurrent>=energyMax) energyCurrent = energyMax;
			}
		}else if(gm.JoyPos.y>0.5f && tenergy>1f)
		{
			tenergy = 0;
			if(isGround)
			{
				energyCurrent--;
			}
			else
			{
				dustCurrent-=5;
			}
			if(energyCurrent<=0) energyCurrent=0;
		}
	}

	void UpdateDebug()
	{
	}

	/// <summary>
	/// Moves the player to stPos, fills in references and timers, and loads saved data through gm
	/// before filling health, energy and food to their maxima.
	/// </summary>
	void Awake()
    {
		player.transform.position = stPos.position;
		player.transform.rotation = stPos.rotation;
		jumptimer = 0.8f;
		// maxspeed has to be captured here, before UpdateMovement starts overwriting runSpeed.
		maxspeed = runSpeed;
		trforlocalscale = trForward.localScale;
		animals = GameObject.FindGameObjectsWithTag("Animal");
		player.GetComponent<Rigidbody>().useGravity = true;
		gm = GetComponent<GameManager>();
		anim = GameObject.Find("pony1").GetComponent<Animation>();
		animatr = GameObject.Find ("WingsTypeA").GetComponent<Animator>();
		rbpl = player.GetComponent<Rigidbody> ();
		animstate = 0;
		eattimer = 2.0f;
		attacktimer = 0.8f;
		gm.LoadPlayerData();
		healthCurrent = healthMax;
		energyCurrent = energyMax;
		foodCurrent = foodMax;
		// PLEVEL is raised to at least 1.
		if(gm.playerInfo.PLEVEL<=1)
		{
			gm.playerInfo.PLEVEL = 1;
		}

		if (healthCurrent <= 0) 
		{
			healthCurrent = healthMax;
			energyCurrent = gm.playerInfo.PENERGY;
			foodCurrent = foodMax;
			if(gm.playerInfo.PLEVEL<=1)
			{
				gm.playerInfo.PLEVEL = 1;
			}
		}
	}

	/// <summary>
	/// Plays the win sound, hides GameMenu and hands over to gm.Win.
	/// </summary>
	public void WINWIN()
	{
		SoundPlay ("soundWin");
		GameObject.Find ("GameMenu").SetActive (false);
		gm.Win ();
	}

	void UpdateMissionCheck()
	{
		// A mission-mode death resets health, food and energy to 25, so this branch does not
		// repeat on the next frame.
		if (gm.playerInfo.GameMode == 0 && healthCurrent <= 0) 
		{
			healthCurrent = 25;
			foodCurrent = 25;
			energyCurrent = 25;
			SoundPlay ("soundPlayerDamage");
			gm.Lose ();
			GameObject.Find ("GBNHZshow").GetComponent <GBNHZshow>().ShowNow();
			GameObject.Find ("LANRIDORFlurry").GetComponent <LANRIDORFlurry>().pSetEventStr("User Lose");
		}
		// Each LevelCurrent has one goal. The currentLevel goals are met by a single level-up,
		// since UpdateStats adds one per level gained.
		if(gm.playerInfo.GameMode == 0)
		{
			if(gm.playerInfo.LevelCurrent == 1) 
			{
				if (currentEat >= 5)  WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 2 && currentBear >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 3 && currentStag >= 2)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 4 && currentWofs >= 3)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 5 && currentEat >= 10)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 6 && currentLevel >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 7 && currentStag >= 2)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 8 && currentBear >= 2)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 9 && currentHair >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 10 && currentEat >= 20)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 11 && currentLevel >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 12 && currentStag >= 5)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 13 && currentColor >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 14 && currentLevel >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 15 && currentBear >= 5)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 16 && currentStag >= 10)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 17 && currentLevel >= 1)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 18 && currentWofs >= 10)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 19 && currentBear >= 10)  WINWIN();
			else if (gm.playerInfo.LevelCurrent == 20 && currentStag >= 15)  WINWIN();

			if(gm.playerInfo.LevelCurrent == 1) 
			{
				TEXTINFO.text = "Eat "+currentEat.ToString()+"/5 times";
			}
			else if(gm.playerInfo.LevelCurrent == 2) TEXTINFO.text = "Kill "+currentBear.ToString()+"/1 bear";
			else if(gm.playerInfo.LevelCurrent == 3) TEXTINFO.text = "Kill "+currentStag.ToString()+"/2 stag";
			else if(gm.playerInfo.LevelCurrent == 4) TEXTINFO.text = "Kill "+currentWofs.ToString()+"/3 wolf";
			else if(gm.playerInfo.LevelCurrent == 5) TEXTINFO.text = "Eat "+currentEat.ToString()+"/10 times";
			else if(gm.playerInfo.LevelCurrent == 6) TEXTINFO.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 7) TEXTINFO.text = "Kill "+currentStag.ToString()+"/2 stag";
			else if(gm.playerInfo.LevelCurrent == 8) TEXTINFO.text = "Kill "+currentBear.ToString()+"/2 bear";
			else if(gm.playerInfo.LevelCurrent == 9) TEXTINFO.text = "Buy a new hair";
			else if(gm.playerInfo.LevelCurrent == 10) TEXTINFO.text = "Eat "+currentEat.ToString()+"/20 times";
			else if(gm.playerInfo.LevelCurrent == 11) TEXTINFO.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 12) TEXTINFO.text = "Kill "+currentStag.ToString()+"/5 stag";
			else if(gm.playerInfo.LevelCurrent == 13) TEXTINFO.text = "Change color of hair";
			else if(gm.playerInfo.LevelCurrent == 14) TEXTINFO.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 15) TEXTINFO.text = "Kill "+currentBear.ToString()+"/5 bear";
			else if(gm.playerInfo.LevelCurrent == 16) TEXTINFO.text = "Kill"+currentStag.ToString()+"/10 stags";
			else if(gm.playerInfo.LevelCurrent == 17) TEXTINFO.text = "Get a new level";
			else if(gm.playerInfo.LevelCurrent == 18) TEXTINFO.text = "Kill "+currentWofs.ToString()+"/10 wolf";
			else if(gm.playerInfo.LevelCurrent == 19) TEXTINFO.text = "Kill "+currentBear.ToString()+"/10 bear";
			else if(gm.playerInfo.LevelCurrent == 20) TEXTINFO.text = "Kill"+currentStag.ToString()+"/15 stags";
		}
		else
		{
			// Non-mission modes clear the progress text.
			TEXTINFO.text = null;
		}
	}

	void Update () 
	{
		// On the ground, the fly button is hidden at zero dust or below and shown otherwise.
		if(isGround && dustCurrent <=0)
		{
			btnFly.SetActive(false);
		} else if(isGround && dustCurrent >=0)
		{
			btnFly.SetActive(true);
		}

		// Out of dust in flight, the player sinks at 0.4 × runSpeed per second, isNonDust slows
		// MovePlayer, and below height 757 Ground is forced.
		if (dustCurrent <= 0 && !isGround)
		{
			dustCurrent = 0;
			player.transform.Translate (Vector3.down * runSpeed * 0.4f * Time.deltaTime);
			isNonDust = true;
			if (player.transform.position.y < 757f) {
				Ground ();
			}
		} else if (dustCurrent > 0) {
			isNonDust = false;
		}
		// Above height 760 the ground button is hidden, so landing is offered only below that
		// height.
		if (player.transform.position.y > 760f) {
			btnGround.SetActive(false);
		} else if (playerType != PlayerType.Ground) {
			btnGround.SetActive(true);
		}


		// At or below 25% health (integer percent), inHp.sas is set to 3 each time health falls
		// further; hpCheck holds the last value seen.
		if (healthCurrent*100/healthMax <= 25){
			if (hpCheck > healthCurrent) {
				inHp.sas = 3;
				hpCheck = healthCurrent;
			}
		} else {
			hpCheck = healthCurrent;
		}
		// oneDeath makes this run once, and it is skipped while timeScale is not 1.
		if (healthCurrent <= 0 && !oneDeath && Time.timeScale == 1) {
			gm.Lose ();
			oneDeath = true;
			SoundPlay("soundDie");
			GameObject.Find ("GBNHZshow").GetComponent <GBNHZshow>().ShowNow();
			GameObject.Find ("LANRIDORFlurry").GetComponent <LANRIDORFlurry>().pSetEventStr("User Lose");
		}
		if(speedTimer>0)
		{
			speedTimer-=Time.deltaTime;
		}
		else
		{
			speedTimer = 0;
			speedFocus = 1.0f;
		}

		// The bars are drawn before the caps below, and fillAmount clamps to 1, so a value over
		// the maximum shows as a full bar.
		barHealth.fillAmount = (float)healthCurrent / healthMax;
		barEnergy.fillAmount = (float)energyCurrent / energyMax;
		barFood.fillAmount = (float)foodCurrent / foodMax;
		barDust.fillAmount = (float)dustCurrent / dustMax;

		// These caps cover every gain without its own cap, such as eating in AnimalEvents.
		if(healthCurrent>healthMax) healthCurrent = healthMax;
		if(energyCurrent>energyMax) energyCurrent = energyMax;
		if(foodCurrent>foodMax) foodCurrent = foodMax;
		if(dustCurrent>dustMax) dustCurrent = dustMax;

		// Game logic runs only in the Play state. Movement runs separately in FixedUpdate under the
		// same check.
		if(gm.gameState==GameState.Play)
		{
			UpdateStats();
			AnimUpdate();
			AnimalEvents();
			UpdateMissionCheck();
			UpdateDebug();
		}
	}
	/// <summary>
	/// Movement runs at physics rate, so each Translate step is scaled by fixedDeltaTime.
	/// </summary>
	public void FixedUpdate()
	{
		if(gm.gameState==GameState.Play)
		{
			UpdateMovement();
		}
	}
}
