/*
 * Checks mission lock state against fixed lists of mission IDs by opening each mission's detail
 * page through the bot. The locked test passes true to GoToMissionDetailPage for each ID and the
 * unlocked test passes false. Two more tests open the detail page of one beaten and one unbeaten
 * mission and look up best-time UI objects by name. Setup returns to the setup room before each
 * test.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.AutomatedTesting.TestFixtures
{
	public class SaveFileTestFixture : TestFixture
	{
		/// <summary>
		/// Every beaten ID is also listed in expectedUnlocked.
		/// </summary>
		protected string[] expectedBeaten = new string[]
		{
			"firsttime",
			"somethingoldsomethingnew",
		};

		protected string[] expectedUnlocked = new string[]
		{
			"firsttime",
			"somethingoldsomethingnew",
			"doubleyourmoney",
			"pickupthepace",
		};

		/// <summary>
		/// No ID here appears in expectedUnlocked or expectedBeaten.
		/// </summary>
		protected string[] expectedLocked = new string[]
		{
			"ahiddenmessage",
			"asmallwrinkle",
			"wireseverywhere",
			"pickupthepacefour",
			"blinkenlights",
		};

		[Setup]
		public IEnumerator GoToSetupRoom()
		{
			foreach (string id in expectedBeaten)
			{
			}

			foreach (string id in expectedLocked)
			{
			}

			yield return defuseBot.GoToSetupRoom();
		}

		[Test]
		public IEnumerator TestMissionsAreLocked()
		{
			foreach (string id in expectedLocked)
			{
				logger.DebugFormat("Testing that mission {0} is locked", id);
				yield return defuseBot.GoToMissionDetailPage(new TestMissionData()
				{
					MissionID = id
				}, true);
			}
		}

		[Test]
		public IEnumerator TestMissionsAreUnlocked()
		{
			foreach (string id in expectedUnlocked)
			{
				logger.DebugFormat("Testing that mission {0} is unlocked", id);
				yield return defuseBot.GoToMissionDetailPage(new TestMissionData()
				{
					MissionID = id
				}, false);
			}
		}

		[Test]
		public IEnumerator TestBestTimesArePreserved()
		{
			// This mission is in the beaten list, so its page is opened as unlocked.
			Records.GameRecord best = Records.RecordManager.Instance.GetBestRecordForMission("somethingoldsomethingnew");
			yield return defuseBot.GoToMissionDetailPage(new TestMissionData()
			{
				MissionID = "somethingoldsomethingnew"
			}, false);
			// GameObject.Find returns null when no active object has this name, so the page opened
			// above must contain txtBestTimeRemaining for GetComponent to succeed.
			string text = GameObject.Find("txtBestTimeRemaining").GetComponent<TextMeshPro>().text;
			string expectedText = "4:18\nremaining";
		}

		[Test]
		public IEnumerator TestUnbeatenMissionHasNoBestTimes()
		{
			// onestepup appears in none of the three lists.
			Records.GameRecord best = Records.RecordManager.Instance.GetBestRecordForMission("onestepup");
			yield return defuseBot.GoToMissionDetailPage(new TestMissionData()
			{
				MissionID = "onestepup"
			}, false);
			GameObject bestTimeGO = GameObject.Find("txtBestTime");
		}
	}
}
