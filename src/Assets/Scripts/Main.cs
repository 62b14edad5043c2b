using UnityEngine;
using MSGS;

using System.Collections.Generic;
using IXVELIX.Messages;
using IXVELIX.GUI;
using IXVELIX.AssetOperations;

/*
controls the life cycle of the entire game.
all of the life cycles both resides and triggered from main.
We Create the main entities that build up the game.
*/

public class Main : Singleton<Main>
{
    /// <summary>
    /// This event is triggered when the player data has been retrieved from DeltaDNA and successfully converted into the playerData component instance.
    /// This should not be used within the first few seconds of the game. It is here to be utilized on subsequent games the player might play.
    /// </summary>
    public event System.Action<PlayerDataComponent> OnNewPlayer;

    [SerializeField]
    public Transform ScorePosition;
    [SerializeField]
    public Transform CurrencyPosition;
    [SerializeField]
    public Transform CenterPosition;
    [SerializeField]
    public Canvas guiCanvas;

    public Entity plCharacter;

    PlayerDataComponent playerData;
    public PlayerDataComponent PlayerData
    {
        get { return playerData; }
        // Fires OnNewPlayer on every assignment, including a repeat of the same instance or null.
        set
        {
            playerData = value;
            if (OnNewPlayer != null)
                OnNewPlayer(playerData);
        }
    }

    Entity dusty;

    bool gameStartReady;
    bool cloudServiceReady;
    /// <summary>
    /// One instance reused by every wait in the data capture loop, giving a capture every 30
    /// seconds.
    /// </summary>
    WaitForSeconds interval = new WaitForSeconds(30);
    IXVELIX.Coroutines.CoroutineWrapper regularDataCapture;

    /// <summary>
    /// Maps a world position into GUI space: its offset from Dusty's visuals, moved to
    /// CenterPosition, minus the camera's local x and y. Returns zero while Dusty is missing or
    /// destroyed.
    /// </summary>
    public static Vector3 GameRelativeToDustyToGUIPosition(Vector3 gamePosition) {
        if (Singleton<Main>.Instance.dusty != null && !Singleton<Main>.Instance.dusty.Destroyed)
        {
            return gamePosition - Singleton<Main>.Instance.dusty.GetComponent<DustyComponent>().refs.Visuals.position +
                   Singleton<Main>.Instance.CenterPosition.position -
                   new Vector3(Camera.main.transform.localPosition.x, Camera.main.transform.localPosition.y);
        }
        else
        {
            return Vector3.zero;
        }
    }

    void Awake() {
        IXVELIX.CameraEffects.CameraFade.Instance.SetColor(Color.black);

        Debug.Log("Surfatron version: " + VersionNumberGenerator.CurrentVersion);
        Debug.Log("Unity version: " + Application.unityVersion.Brackets());

        Pooler.Initialize();

        // The game starts once both this message and Start have happened, in either order.
        // One-shot, so a later post of the message cannot start a second game.
        MSGer.AddListenerOneShot<GAME_SERVICES_AND_CLOUD_READY>(msg => {
            cloudServiceReady = true;
            TryToStartGame();
        });

        Singleton<Main>.Instance = this;

        Application.targetFrameRate = 60;
        // some convenience stuff - we just grab the Dusty entity once since right now she stays alive all the time
        Entity.AffectAll(e => e.HasComponent<DustyComponent>(), e => dusty = e);

    }
    
    void Start() {
        WindowHandler.InitializeManager();

        //v trigger IInitialize.Initialize on all that implement it.     
        Initializer.InitiateInitialization();
        GetComponentsInChildren<IInitialize>(true).ForEach(init => init.Initialize());

        // Set only after every IInitialize has run, so StartGame never runs ahead of
        // initialization.
        gameStartReady = true;
        TryToStartGame();
    }

    public void TryToStartGame()
    {
        // Whichever of Start or the cloud-ready message comes last starts the game.
        if (gameStartReady && cloudServiceReady)
        {
            StartGame();
        }
    }

    public void StartGame() {
        Debug.Log("Start");
        EntityFactory.Player.Create();
        
        EntityFactory.GameWorld.GameWorld.Create();
        EntityFactory.GUI.ShopItems.Create();

        MSGer.Post<GAME_RESTART_GAME>(msg => { });

        regularDataCapture = new IXVELIX.Coroutines.CoroutineWrapper(ScheduledDataCaptureRoutine());
        regularDataCapture.Start();
    }

    void OnApplicationPause()
    {
        // Only pauses and shows the countdown while Dusty is alive and out of the pocket.
        // OnAppQuit is called on every pause callback regardless.
        if (dusty != null && !dusty.Destroyed && (!dusty.GetComponent<LivingEnityComponent>().isDead) &&
            dusty.GetComponent<EntityLocationComponent>().DustyLocation != EntityLocationComponent.Location.InPocket)
        {
            Pause.PAUSE();
            MSGer.Post<GUI_OPEN>(msg => msg.windowTypeToOpen = WindowType.CountDown);
        }
        DeltaDnaSurfatron.OnAppQuit();
    }

    private System.Collections.IEnumerable ScheduledDataCaptureRoutine()
    {
        while (true)
        {
            yield return interval;
            DeltaDnaSurfatron.RegularDataCapture();
        }
    }
}
