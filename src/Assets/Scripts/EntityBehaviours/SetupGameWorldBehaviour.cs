/*
 * Rebuilds the game world on each global restart message. It creates a path manager and a player
 * character at the origin, moves the camera to the character, links the path to it, and adds a
 * firewall enemy below.
 */
using UnityEngine;

public class SetupGameWorldBehaviour : EntityBehaviour
{
	protected override void OnEntityAttached ()
	{
		IXVELIX.Messages.MSGer.AddListener<MSGS.GAME_RESTART_GAME>(RestartGameWorld);
	}
	
	void RestartGameWorld(IXVELIX.Messages.MSG unused)
	{
		Entity pathEntity = EntityFactory.Path.PathManager.Create();
		
		Singleton<Main>.Instance.plCharacter = EntityFactory.Character.Create(Vector3.zero);
		Camera.main.transform.position =  Singleton<Main>.Instance.plCharacter.GetComponent<ViewComponent>().View.position;
	
		// The path manager's reference component is pointed at the newly created character.
		pathEntity.GetComponent<EntityReferenceComponent>().entity = Singleton<Main>.Instance.plCharacter;

		EntityFactory.Enemies.Firewall.Create(new Vector3(0, -80, 0));
	}
	
	protected override bool UseUpdate()
	{
		return false;
	}
}
