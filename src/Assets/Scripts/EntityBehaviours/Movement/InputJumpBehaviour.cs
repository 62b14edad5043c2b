/*
 * Handles jump input for the entity. It tracks where the entity is through its attach and detach
 * messages and listens for the global jump message. A jump is refused while the entity is in a
 * pocket or the game is paused. If CheckJumpAvailable returns text, that text appears as red
 * floating text and nothing else happens. Otherwise the jump uses up an air jump or restores full
 * speed, aims along the input vector, marks the entity detached, and posts the detach, jumped and
 * launch-audio messages.
 */
using IXVELIX.Messages;
using UnityEngine;

public class InputJumpBehaviour : EntityBehaviour
{
	[FillComponent]
	public MoveDirectionComponent MoveDir {get;set;}
	
	[FillComponent]
	public SpeedComponent Speed {get;set;}
	
	[FillComponent]
	public ViewComponent view {get;set;}
	
	[FillComponent]
	public DustyJumpComponent jump {get;set;}
	
	[FillComponent]
	public FloatComponent floatData {get; set;}
	
	[FillComponent]
	DustyScoreMultiplierComponent scoreMultiplier {get;set;}
	
	[FillComponent]
	DustySuperSpeedComponent superSpeed {get;set;}
	
	[FillComponent]
	EntityLocationComponent loc {get;set;}
	
	[FillComponent]
	PathPositionComponent path {get;set;}
	
	protected override void OnEntityAttached ()
	{
		IXVELIX.Messages.MSGer.AddListener<MSGS.INPUT_JUMP>(Jump);
		
		AttachedEntity.Messager.AddListener<MSGS.ENTITY_ATTACHED>(OnAttached);
		AttachedEntity.Messager.AddListener<MSGS.ENTITY_DETACHED>(OnDetached);
	}
	
	protected override void OnEntityDestroyed ()
	{
		MSGer.RemoveListener<MSGS.INPUT_JUMP>(Jump);
	}
	
	void OnAttached(MSG unused)
	{
		if(loc.DustyLocation != EntityLocationComponent.Location.InPocket)
		{
			loc.DustyLocation = EntityLocationComponent.Location.AttachedLine;
		}

		// Attaching to a line refills the air jumps to the maximum.
		jump.airJumps = jump.maxAirJumps;
	}
	
	void OnDetached(MSG unused)
	{
		loc.DustyLocation = EntityLocationComponent.Location.DetachedLine;
	}
	
	void Jump(MSGS.INPUT_JUMP incmsg)
	{
		if(loc.DustyLocation == EntityLocationComponent.Location.InPocket || Pause.PAUSED)
			return;
		
		var checkErrorString = CheckJumpAvailable();
		
		if (checkErrorString != string.Empty)
		{
			FloatyText.Create(checkErrorString, view.View.position).ColorStart(Color.red).SizeStart(0.5f);
			return;
		}
		
		// An air jump counts only after more than 0.2 of float time. With a currentFloatTime of
		// 0.1, nothing is decremented, and the jump resets the speed to its maximum as if it
		// started from a line.
		if(loc.DustyLocation == EntityLocationComponent.Location.DetachedLine && floatData.currentFloatTime > 0.2f)
		{
			jump.airJumps--;
		}
		else
		{
			Speed.Speed = Speed.SpeedMax;
		}
		
		floatData.floatBecauseJumped = true;

		// Sets the movedirection of the jump to normalized aimvecotr of input.
		MoveDir.CurrentDirection = InputHandler.AimVector.normalized;

		// The location is set here as well as by the ENTITY_DETACHED message posted just below.
		loc.DustyLocation = EntityLocationComponent.Location.DetachedLine;
		
		AttachedEntity.Messager.PostMessage<MSGS.ENTITY_DETACHED>((msg) => {});
		AttachedEntity.Messager.PostMessage<MSGS.INPUT_JUMPED>((msg) => {});
		MSGer.Post<MSGS.INPUT_JUMPED>((msg) => {});
		MSGer.Post<MSGS.AUDIO_PLAY>((msg) =>
		   {
				msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Dusty/DustyLaunchAudio", true);
			});
	}
	
	string CheckJumpAvailable()
	{
		if (superSpeed.Enabled)
		{
			return "Can't jump in Super Speed";
		}
		// This uses the same 0.2 threshold, so a jump made soon after leaving a line passes even
		// when airJumps is zero.
		if(loc.DustyLocation == EntityLocationComponent.Location.DetachedLine && jump.airJumps <= 0 && floatData.currentFloatTime > 0.2f)
		{
			return "No more air jumps";
		}
		
		if (path.path != null && !path.path.CanJump)
		{
			return "Red line";
		}
		
		// An empty result lets Jump continue.
		return string.Empty;
	}
	
	protected override bool UseUpdate()
	{
		return false;		
	}
}
