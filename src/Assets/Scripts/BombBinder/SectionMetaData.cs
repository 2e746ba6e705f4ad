/*
 * Serializable description of one table-of-contents section: its localized title term, position,
 * mission IDs and the completion count needed on the previous section before it unlocks;
 * IsUnlocked is runtime-only.
 */
using System.Collections.Generic;
using UnityEngine.Serialization;

namespace Assets.Scripts.BombBinder
{
	[System.Serializable]
	public class SectionMetaData
	{
		[FormerlySerializedAs("Title")] public string TitleTerm;
		public int SectionNum;
		public List<string> MissionIDs;
		public int PreviousSectionCompletionCountRequiredBeforeUnlock;
		[System.NonSerialized]
		public bool IsUnlocked;
	}
}
