/*
 * Automates benchmark play sessions and writes a summary report of them to disk. Opening the
 * pocket-mode window starts a timer, re-equips the player with random items, posts the play
 * messages and starts a jump coroutine that aims at path geometry. Handlers fill the shared static
 * `run` record with quests, death reason, visited chunks and logged errors. Reaching the end
 * screen, or logging an error, calls FinishedRun, which snapshots score, coins and time into `run`
 * and rewrites the report. `player` must be set before StartPlay or FinishedRun is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using IXVELIX;
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using IXVELIX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Linq.Expressions;
using System;

[InitializeClass(-1)]
public static class DifficultyBenchmarker
{
	public const bool ENABLED = false;
	
	const bool JUMP = true;
	const bool JUMP_CLEVER = true;
	const float JUMP_TIME_MIN = 0.5f;
	const float JUMP_TIME_MAX = 2f;
	const float JUMP_RANGE_CHECK = 50f;
	const float JUMP_RANGE_MINIMUM = 7f;
	const bool SHIELD_HAX = false;
	const float TIME_SCALE = 3f;
	
	public class RunData
	{
		public float Score;
		public float Coins;
		public TimeSpan PlayTime;
		public int CompletedQuests;
		public MSGS.DUSTY_DEATH_REASON.DeathReasons DeathReason;
		public List<string> errors = new List<string>();
		public List<string> items = new List<string>();
		public List<string> chunkNameStack = new List<string>();
		public int Jumps;
	}
	
	/// <summary>
	/// `runs` holds every run seen so far, while `run` is the one being filled; the Contains check
	/// lets an error finish and a later end-screen finish update the same entry without adding it
	/// twice.
	/// </summary>
	static List<RunData> runs = new List<RunData>();
	static RunData run = new RunData();
	static PlayerDataComponent player;
	static Entity dusty;
	
	static Stopwatch timer = new Stopwatch();
	
	[InitializeMethod]
	public static void Init() {
	}

	static void OnDustyAttachedToChunk(MSGS.DUSTY_DETACHED_FROM_CHUNK msg) {
		run.chunkNameStack.Add (msg.chunkName);
	}

	static void OnQuestCompleted(MSG unused) {
		run.CompletedQuests++;
	}

	/// <summary>
	/// For a floaty death, the error lists up to three chunk names, taken with indices -1, -2 and
	/// -3 passed to PythonIndex and capped by the stack's count.
	/// </summary>
	static void DeathReasonFound (MSGS.DUSTY_DEATH_REASON msg) {
		run.DeathReason = msg.DeathReason;
		if (run.DeathReason == MSGS.DUSTY_DEATH_REASON.DeathReasons.FloatyDeath) {
			string error = "Type: Floaty death\nChunks visited: ";

			for (int i = 0; i < run.chunkNameStack.Count && i < 3; i++) {
				error += "\n" + run.chunkNameStack.PythonIndex (-(i+1));
			}
			
			run.errors.Add (error);
		}
	}

	/// <summary>
	/// This finishes without reset, so the timer and jumper keep running and score and coins carry
	/// on into the same run.
	/// </summary>
	static void Application_logMessageReceived(string condition, string stackTrace, LogType type) {
		if (type == LogType.Error || type == LogType.Exception) {
			run.errors.Add("Type: " + type + "\nCondition: " + condition + "\nStack Trace:\n" + stackTrace);
			FinishedRun(false);
		}
	}

	static void GetDusty (Entity e)
	{
		dusty = e;
	}

	/// <summary>
	/// Setting the tutorial fields to -1 and seeding two random quests when the list is empty
	/// prepares the player for play.
	/// </summary>
	static void GetPlayer (Entity e)
	{
		player = e.GetComponent<PlayerDataComponent>();
		player.tutorialChunk = -1;
		player.tutorialGUI = -1;
		player.tutorialStage = -1;
		if(player.questList.Count == 0) {
			player.AddQuest (EntityFactory.Quest.CreateRandom(), true);
			player.AddQuest (EntityFactory.Quest.CreateRandom(), true);
		}
		Debug.Log ("found player");
	}
	
	/// <summary>
	/// The timer starts before StartPlay so set-up time counts toward the run; the end screen
	/// finishes with reset and then posts a skip message.
	/// </summary>
	static void OnGUIOpened (MSGS.GUI_OPEN msg) {
		if (msg.windowTypeToOpen == WindowType.PocketMode) {
			timer.Start();
			StartPlay();
		}
		else if (msg.windowTypeToOpen == WindowType.EndScreen) {
			FinishedRun (true);
			MSGer.Post<MSGS.GUI_SKIP_ENDSCREEN> (outMsg => {} );
		}
	}
	
	/// <summary>
	/// Each value is copied into `run` before it is cleared, so reordering these steps would record
	/// zeros.
	/// </summary>
	static void FinishedRun (bool reset)
	{
		if (reset) {
			jumper.Stop ();
			timer.Stop();
		}
		run.PlayTime = timer.Elapsed;
		if (reset) {
			timer.Reset();
		}
		
		run.Score = player.Score;
		if (reset) {
			player.Score = 0f;
		}
		
		run.Coins = player.FreeCurrency;
		if (reset) {
			player.FreeCurrency = 0;
		}
		
		if (reset) {
			player.completedQuestList.Clear ();
		}
        
		var fileName = Application.persistentDataPath + "/GameDiagnostics.txt";
		
		if (!runs.Contains (run)) {
			runs.Add (run);
		}
		
		List<string> lines = new List<string> ();
		
		lines.Add ("Runs: " + runs.Count);
		
		// Times are scaled by Time.timeScale, so 20 s of real time at scale 3 is reported as 60 s;
		// `runs` is never empty here because `run` was just added.
		var avgTime = TimeSpan.FromMilliseconds (runs.Average (x => x.PlayTime.TotalMilliseconds) * Time.timeScale);
		lines.Add ("Time scale: " + Time.timeScale);
		lines.Add ("Longest run: " + TimeSpan.FromMilliseconds (runs.Max (x => x.PlayTime.TotalMilliseconds) * Time.timeScale));
		lines.Add ("Average time per run: " + avgTime);
		lines.Add ("Average score: " + runs.Average (x => x.Score));
		lines.Add ("Average coins: " + runs.Average (x => x.Coins));
		lines.Add ("Average quests completed: " + runs.Average (x => x.CompletedQuests));

		lines.Add ("\n[Death reasons]");
		// The float cast avoids integer division: 2 of 8 runs gives 25.0%.
		lines.Add ("Floating death: " + ((float)runs.Count(x => x.DeathReason == MSGS.DUSTY_DEATH_REASON.DeathReasons.FloatyDeath) / runs.Count * 100f).ToString ("0.0") + "%");
		lines.Add ("Holstebro death: " + ((float)runs.Count(x => x.DeathReason == MSGS.DUSTY_DEATH_REASON.DeathReasons.EatenByBob) / runs.Count * 100f).ToString ("0.0") + "%");
		lines.Add ("Out of shields death: " + ((float)runs.Count(x => x.DeathReason == MSGS.DUSTY_DEATH_REASON.DeathReasons.EnemyHit) / runs.Count * 100f).ToString ("0.0") + "%");

		lines.Add ("\nErrors found: " + runs.Sum (x => x.errors.Count));

		// `c` numbers errors across all runs rather than per run.
		int c = 0;

		// Only runs with errors get a section, which lists their item descriptions before the
		// errors.
		for (int i = 0; i < runs.Count; i++) {
			if (runs [i].errors.Count > 0) {
				lines.Add ("\n[[[Run " + i + "]]]");

				foreach (var s in runs[i].items) {
					lines.Add (s + "\n");
				}

				for (int e = 0; e < runs [i].errors.Count; e++) {
					lines.Add ("==================== ERROR " + c + " ====================");
					lines.Add (runs [i].errors[e]);
					c++;
				}
			}
		}
		
		// The report is overwritten in full on each call.
		File.WriteAllLines (fileName, lines.ToArray ());
	}
	
	/// <summary>
	/// Items are unequipped from the last slot down. After that, zero to three random items are
	/// added, because the upper bound of the int Range is exclusive.
	/// </summary>
	static void StartPlay () {
		run = new RunData();
		
		for (int i = player.equippedItems.Length - 1; i >= 0; i--) {
			if (player.equippedItems[i] != null) {
				player.RemoveItem (player.equippedItems[i]);
			}
		}
		
		int random = UnityEngine.Random.Range (0, 4);
		for (int i = 0; i < random; i++) {
			var e = EntityFactory.Items.CreateRandom();
			e.GetComponent<ItemDataComponent>().UpgradeLevel = UnityEngine.Random.Range (1, e.GetComponent<ItemDataComponent>().itemEffects.Count);
			e.Messager.PostMessage<MSGS.ITEM_REFRESH_LEVEL> (msg => {});
			player.AddItem (e);
			player.EquipItem (e);
		}
		foreach (var item in player.equippedItems) {
			if (item != null) {
				string text = "[Item]";
				var data = item.GetComponent<ItemDataComponent>();
				// The loop runs through UpgradeLevel inclusive, so an item at level 2 lists three
				// effect descriptions.
				for (int i = 0; i < data.UpgradeLevel + 1; i++) {
					text += "\n" + data.itemEffects[i].Description;
				}
				run.items.Add (text);
			}
		}
		
		MSGer.Post<MSGS.GUI_ON_PLAY>(msg => {});
		MSGer.Post<MSGS.GUI_OPEN> (outMsg => {
			outMsg.windowTypeToOpen = WindowType.PlayMode;
		});
		
		jumper.Start ();
	}

	static CoroutineWrapper jumper;

	/// <summary>
	/// A reused buffer for raycast results; at most 10 hits are reported per cast.
	/// </summary>
	static RaycastHit2D[] rayHits = new RaycastHit2D[10];

	/// <summary>
	/// The countdown uses Time.deltaTime, so jump intervals of 0.5–2 s shrink in real time as time
	/// scale rises.
	/// </summary>
	static IEnumerable Jumper() {
		float nextJumpTime = UnityEngine.Random.Range (JUMP_TIME_MIN, JUMP_TIME_MAX);
		while (true) {
			
			nextJumpTime -= Time.deltaTime;

			if (nextJumpTime <= 0f) {
				nextJumpTime = UnityEngine.Random.Range (JUMP_TIME_MIN, JUMP_TIME_MAX);

				Vector2 dustyPos = dusty.GetComponent<ViewComponent> ().View.position;
				float horizontalDir = UnityEngine.Random.Range (-1f, 1f);
				// A vertical range of 0.2–1 keeps every aim direction pointing upward.
				float verticalDir = UnityEngine.Random.Range (0.2f, 1f);

				var dir = new Vector2 (horizontalDir, verticalDir).normalized;

				var hits = Physics2D.RaycastNonAlloc (dustyPos, dir, rayHits, JUMP_RANGE_CHECK, 1 << CurveCreator.PathLayer);

				if (hits > 0) {
					for (int i = 0; i < hits; i++) {
						// A jump fires when any path hit within 50 units lies beyond 7 units.
						// AimVector is set before the aim and jump messages are posted.
						if (rayHits[i].distance > JUMP_RANGE_MINIMUM) {
							run.Jumps++;
							AimVector = dir;
							MSGer.Post<MSGS.INPUT_AIM_JUMP_STARTED>(msg => {});
							MSGer.Post<MSGS.INPUT_JUMP>(msg => {});
							break;
						}
					}
				}
			}
			
			yield return null;
		}
	}

	public static Vector3 AimVector;
}
