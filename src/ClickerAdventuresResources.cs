	/// <summary>
	/// Holds the string IDs of six achievements as constants. InventoryManager reports the
	/// fully-equipped and first-upgrade achievements through Social.ReportProgress using these IDs.
	/// </summary>
	public static class ClickerAdventuresResources
	{
		public const string achievement_fail_the_dungeon = "ACHIEVEMENT_ID_FAIL_THE_DUNGEON";
		public const string achievement_kill_your_first_enemy = "ACHIEVEMENT_ID_KILL_YOUR_FIRST_ENEMY";
		public const string achievement_fully_equiped = "ACHIEVEMENT_ID_FULLY_EQUIPED";
		public const string achievement_first_item_upgraded = "ACHIEVEMENT_ID_FIRST_ITEM_UPGRADED";
		public const string achievement_loot_10_items = "ACHIEVEMENT_ID_LOOT_10_ITEMS";
		public const string achievement_complete_your_first_dungeon = "ACHIEVEMENT_ID_COMPLETE_YOUR_FIRST_DUNGEON";
	}
