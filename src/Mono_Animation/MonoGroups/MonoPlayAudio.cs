using IXVELIX.Messages;

// Plays its audio config when its animation state is entered.
public class MonoPlayAudio : MonoAnimation
{
    public AudioConfig AudioConfig { get; set; }

    public override void OnStateEnter()
    {
        if (AudioConfig != null)
            MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = AudioConfig; });
    }
}
