using System.Collections.Generic;

/// <summary>
/// The other players who run beside the player as NPCs (RM_Common.NpcPlayerProperty), rebuilt
/// for every run from the competition list and the friends.
/// </summary>
public class RM_NpcPlayerProperty {

	public class NpcPlayer {
		public bool friend;
		public byte id;		// role id
		public string name;
	}

	public List<NpcPlayer> npcPlayers = new List<NpcPlayer>();

	public void Clear() {
		npcPlayers.Clear();
	}

	/// <summary>
	/// Adds the rivals of the competition list; the player's own row is left out.
	/// </summary>
	public void InsertCompetionList(RM_GlobalData.CompetionList[] list) {
		foreach(RM_GlobalData.CompetionList competion in list) {
			if(competion.userId == RM_Common.NetworkManager.guid) {
				continue;
			}
			NpcPlayer npc = new NpcPlayer();
			npc.friend = false;
			npc.id = competion.roleId;
			npc.name = competion.roleNickName;
			npcPlayers.Add(npc);
		}
	}

	/// <summary>
	/// Adds the friends; the player's own row (time -1, added by RM_Response.FriendListResponse)
	/// is left out.
	/// </summary>
	public void InsertFriendList(RM_GlobalData.FriendInfo[] list) {
		foreach(RM_GlobalData.FriendInfo info in list) {
			if(info.time == -1 || info.id == RM_Common.NetworkManager.guid) {
				continue;
			}
			NpcPlayer npc = new NpcPlayer();
			npc.friend = true;
			npc.id = info.roleId;
			npc.name = info.name;
			npcPlayers.Add(npc);
		}
	}
}
