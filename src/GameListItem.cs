/*
 * Fills one row of the network game list with mode, player count, IP and version. Each label is
 * redrawn with UpdateMesh right after its text changes.
 */
using UnityEngine;

public class GameListItem 
	: MonoBehaviour
{
	public SpriteText gameModeText;
	
	public SpriteText connectedPlayersText;
	
	public SpriteText ipText;
	
	public SpriteText version;

	public virtual void SetVersion(string value) {
		version.Text = "Ver. " + value;
		version.UpdateMesh();
	}
	
	public virtual void SetIP( string value ) {
		ipText.Text = value;
		ipText.UpdateMesh();
	}
	
	public virtual void SetGameMode( string value ) {
		gameModeText.Text = value;
		gameModeText.UpdateMesh();
	}
	
	public virtual void SetConnectedPlayers(int connectedPlayer, int maxPlayers) {
		// For example, 2 and 4 give "2/4 Players".
		connectedPlayersText.Text = connectedPlayer + "/" + maxPlayers + " Players";
		connectedPlayersText.UpdateMesh();
	}
	
}
