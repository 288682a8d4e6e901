/*
 * Runs one play session of a tilting-bar ball game: the object this sits on is the bar, turned
 * about one of three pivot objects by keys on a Windows build or by touches on Android, while a
 * 50-second countdown runs. A ball is spawned from the Resources folder; when the countdown runs
 * out, kill either takes a life and respawns through OnReset or, with no lives left, opens the
 * game-over panel and freezes time. OnFloorUP advances the static floor, and for five seconds
 * afterwards Update eases the level planes and backgrounds toward their places for the new floor.
 * The stopGame flag ties these together: Start, kill and OnFloorUP set it, and only the gamestart,
 * anim and animOnlyGo coroutines clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase;
using Firebase.Analytics;

public class Controller : MonoBehaviour {

  public AudioClip nextLevel;
  public AudioClip lostLife;
  public AudioClip noticeSound;
  /// <summary>
  /// Fetched in Start from this object; every sound effect here plays through it with PlayOneShot.
  /// </summary>
  AudioSource source;

  /// <summary>
  /// The ball currently in play; each respawn replaces it with a fresh instance, and kill, killSec
  /// and OnFloorUP destroy it.
  /// </summary>
  GameObject Ball;
  /// <summary>
  /// Pivot objects for the bar's rotation; which one Update uses depends on the key or screen half
  /// and on centerBar's height.
  /// </summary>
  public GameObject sxBar;
  public GameObject dxBar;
  public GameObject centerBar;
  /// <summary>
  /// Bar position saved in Start; its x pins the bar horizontally on every input frame, and the
  /// whole vector restores the bar in OnReset.
  /// </summary>
  Vector3 offsetBar;
  Vector3 offsetBall;
  /// <summary>
  /// Gates all input handling in Update; Start sets it true.
  /// </summary>
  bool move;
  public Text count;
  /// <summary>
  /// Seconds left before Update calls kill; reset to 50 on each respawn and counted down in scaled
  /// time.
  /// </summary>
  float cooldown;
  /// <summary>
  /// While true, Update skips input and the countdown.
  /// </summary>
  public bool stopGame;
  public GameObject spawnBall;

  //gameover life
  public Animator anim3;
  public Animator anim2;
  public Animator anim1;
  public Animator animgo;
  public GameObject life1;
  public GameObject life2;
  public GameObject life3;
  public Animator gameoverLife;
  public Text gameoverTxt;
  /// <summary>
  /// Lives left, 3 at start; decremented only in OnReset(0), and kill takes that path only while it
  /// is at least 1.
  /// </summary>
  byte countlife;
  public GameObject pannelloGameover;
  public GameObject pannelloPausa;
  //PER LO SPOSTAMENTO DEL PIANO DI GIOCO
  public GameObject pianoLivelli1_9;
  public GameObject pianoLivelli10_19;
  public GameObject pianoLivelli20_29;
  public GameObject pianoLivelli30_39;
  public GameObject pianoLivelli40_49;
  //PER LO SPOSTAMENTO DEGLI SFONDI
  public GameObject sfondoLivello1;
  public GameObject sfondoLivello10;
  public GameObject sfondoLivello20;
  public GameObject sfondoLivello30;
  public GameObject sfondoLivello40;
  //per il centro ambiente degli sfondi e piano livelli
  public GameObject centroAmbiente;
  //per la vista esterna
  public GameObject offsetVistaEsterna;
  /// <summary>
  /// True during a five-second window after a floor change, during which Update eases the level
  /// planes and backgrounds; outside it they stay where the last lerp left them.
  /// </summary>
  private bool pianoLerpbool;
  public Text floorNumbText;
  /// <summary>
  /// Static, so it is shared by every Controller and readable from other classes; Start resets it
  /// to 1 and CheckLevelForUpgradeScreen may replace that from the menu choice.
  /// </summary>
  public static short floor;
  /// <summary>
  /// Tutorial panel; while it is active OnContinue leaves time stopped.
  /// </summary>
  public GameObject tutorial1;
  public GameObject pannelloSfondoFinale;

  /// <summary>
  /// True from the game-over branch of kill until OnRiprova; it blocks OnPause so the pause panel
  /// cannot open over the game-over one.
  /// </summary>
  public bool onGameoverActive;
  //contatore pubblicità
  public static int contatoreADS;
  public Button riprovaButton;

  public Text contatoreADSText;

  /// <summary>
  /// Prepares a fresh run (lives, panels, animators and the first ball), then starts animOnlyGo so
  /// play begins about three seconds later.
  /// </summary>
  void Start () 
  {
    source = GetComponent<AudioSource> (); 

    contatoreADS = 2;
    onGameoverActive = false;
    pannelloSfondoFinale.SetActive (false);

    tutorial1.SetActive (false);

    // GetInt returns 0 for a missing key, so the tutorial shows only on the first launch; the flag
    // is written at once, so it will not show again even if the tutorial is never closed.
    if (PlayerPrefs.GetInt("First") == 0) 
    {
      
      StartCoroutine (onTutorial());
      PlayerPrefs.SetInt ("First" , 1);

    }

    offsetBar = transform.position;
    move = true;
    cooldown = 50;
    // Input and the countdown stay frozen until animOnlyGo clears this after 1.5 + 1.5 = 3 s.
    stopGame = true;//True = inizio gioco
    StartCoroutine (animOnlyGo ());    //avvio anim inizio partita
    // These run after StartCoroutine has returned at the coroutine's first wait, so switching the
    // animators off here does not undo the later animgo.enabled = true.
    anim3.enabled = false;//disablitiamo anim prepartita
    anim2.enabled = false;
    anim1.enabled = false;
    animgo.enabled = false;
    gameoverLife.enabled = false;
    // Loaded by name from a Resources folder, so a prefab named "Ball" must exist there.
    Ball = Instantiate (Resources.Load ("Ball") as GameObject);
    Ball.transform.position = spawnBall.transform.position;

    life1.SetActive (true);
    life2.SetActive (true);
    life3.SetActive (true);
    countlife = 3;

    pannelloGameover.SetActive (false);
    pannelloPausa.SetActive (false);
    pianoLerpbool = false;
    floor = 1;
    Input.multiTouchEnabled = true;
    // The coroutine runs synchronously up to its first yield, so for a menu choice of 10, 20, 30
    // or 40 floor has already changed when the check below runs and the floor-1 plane setup is
    // skipped; the matching floor branch in Update sets the active planes instead.
    StartCoroutine (CheckLevelForUpgradeScreen ());
    if (floor == 1) 
    {
      pianoLivelli1_9.SetActive (true);
      pianoLivelli10_19.SetActive (true);
      pianoLivelli20_29.SetActive (false);
      pianoLivelli30_39.SetActive (false);
      pianoLivelli40_49.SetActive (false);
    }
  }

  /// <summary>
  /// ////////////////////////////////////////// UPDATE ////////////////////////////////////////
  /// </summary>
  void Update () 
  {
    //contatore pubblicità
    if (contatoreADS <= 0) 
    {
      riprovaButton.interactable = false;
    }
    // Rewritten every frame, so a change to the static counter from anywhere shows on the next
    // frame; a value of 2 shows as "[ 2 ]".
    contatoreADSText.text = "[ "+contatoreADS+" ]";
    //fine contatore pubblicità



    floorNumbText.text = "FLOOR  " + floor;  //aggiorna stringa FLOOR

    // GetKey is true on every frame the key is held, so OnPause runs repeatedly, and repeating it
    // changes nothing further. Update keeps running at timeScale 0, so Escape still responds while
    // paused; on Android the back key reports as Escape.
    if(Input.GetKey(KeyCode.Escape))//pannello pausa
    {
      OnPause ();
    }

    // Each branch eases an object toward a target with Vector3.Lerp and t = rate × deltaTime,
    // closing a fixed fraction of the gap each frame: at rate 3 and 60 fps that is 5%, so after
    // the five-second window the gap is about 0.95^300, roughly two ten-millionths of its start.
    // At timeScale 0 deltaTime is 0, so nothing moves.
    if (pianoLerpbool == true) 
    {
      //////////////////////////////////////////////////
      //////////////////////////////////////FLOOR 1-9

      if (floor == 2)
      {
        // Within this block each floor drops the plane 6 units: the target y is -6 × (floor - 1),
        // so floor 2 gives -6 and floor 9 gives -48.
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -6 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 3)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -12 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 4)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -18 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 5)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -24 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 6)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -30 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 7)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -36 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 8)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -42 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 9)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(0 , -48 , -5.25f), 3 * Time.deltaTime);
      }

      //////////////////////////////////
      //PASSAGGIO DA 1.9 A 10.19 E LERP SFONDO 1-9 A 10-19
      /// <summary>
      /// ///FLOOR 10
      /// </summary>
      if (floor == 10)
      {
        // First floor of a new block: the old plane slides sideways to offsetVistaEsterna's x,
        // keeping y -48, and the new plane slides to centroAmbiente's x with its own y and z
        // unchanged.
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position, 
          new Vector3(offsetVistaEsterna.transform.position.x , -48 , -5.25f), 3 * Time.deltaTime);


        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position,
          new Vector3(centroAmbiente.transform.position.x , pianoLivelli10_19.transform.position.y 
            , pianoLivelli10_19.transform.position.z), 3 * Time.deltaTime);

        sfondoLivello1.transform.position = Vector3.Lerp (sfondoLivello1.transform.position, 
          new Vector3(offsetVistaEsterna.transform.position.x, 1 , -5.25f), 5*Time.deltaTime);


        // Unlike later transitions, this background takes its y from sfondoLivello1's current y
        // rather than a fixed 1, and rate 12 makes it settle faster than the planes at rate 3.
        sfondoLivello10.transform.position = Vector3.Lerp (sfondoLivello10.transform.position,
          new Vector3(centroAmbiente.transform.position.x , sfondoLivello1.transform.position.y
            , sfondoLivello10.transform.position.z), 12 * Time.deltaTime);

        // Only the transition floors change which planes are active, and the settings persist: for
        // floors 10 to 19 the block being left, the current one and the next stay on until floor
        // 20's branch changes them.
        pianoLivelli1_9.SetActive (true);
        pianoLivelli10_19.SetActive (true);
        pianoLivelli20_29.SetActive (true);
        pianoLivelli30_39.SetActive (false);
        pianoLivelli40_49.SetActive (false);
      }

      if (floor == 11)
      {
        // From the second block on the target y is -6 × (floor - 10), so floor 11 gives -6 and
        // floor 19 gives -54, one step further than floor 9 reaches; blocks 20, 30 and 40 follow
        // the same pattern.
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -6 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 12)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -12 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 13)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -18 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 14)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -24 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 15)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -30 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 16)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -36 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 17)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -42 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 18)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -48 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 19)
      {
        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position, 
          new Vector3(0 , -54 , -5.25f), 3 * Time.deltaTime);
      }

      //PASSAGGIO DA 10.19 A 20.29 E LERP SFONDO 10-19 A 20-29
      /// <summary>
      /// ///FLOOR 20
      /// </summary>
      /// 

      if (floor == 20)
      {
        // All earlier planes and backgrounds are eased to offsetVistaEsterna's x, planes to y -48
        // and backgrounds to y 0, at rate 3.
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);

        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);


        sfondoLivello1.transform.position = Vector3.Lerp (sfondoLivello1.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        sfondoLivello10.transform.position = Vector3.Lerp (sfondoLivello10.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position,

          new Vector3(centroAmbiente.transform.position.x , pianoLivelli20_29.transform.position.y 
            , pianoLivelli20_29.transform.position.z), 3 * Time.deltaTime);

        // The new background targets centroAmbiente's x at a fixed y of 1, with rate 12.
        sfondoLivello20.transform.position = Vector3.Lerp (sfondoLivello20.transform.position,
        new Vector3(centroAmbiente.transform.position.x , 1
            , sfondoLivello20.transform.position.z), 12 * Time.deltaTime);

        // From here on plane 1–9 is inactive; its lerp above still moves it, but it no longer
        // shows.
        pianoLivelli1_9.SetActive (false);
        pianoLivelli10_19.SetActive (true);
        pianoLivelli20_29.SetActive (true);
        pianoLivelli30_39.SetActive (true);
        pianoLivelli40_49.SetActive (false);

      }

      if (floor == 21)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -6 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 22)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -12 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 23)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -18 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 24)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -24 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 25)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -30 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 26)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -36 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 27)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -42 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 28)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -48 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 29)
      {
        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position, 
          new Vector3(0 , -54 , -5.25f), 3 * Time.deltaTime);
      }

      //PASSAGGIO DA 20.29 A 30.39 E LERP SFONDO 20-29 A 30-39
      /// <summary>
      /// ///FLOOR 30
      /// </summary>
      /// 

      if (floor == 30)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);

        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);

        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);


        sfondoLivello1.transform.position = Vector3.Lerp (sfondoLivello1.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        sfondoLivello10.transform.position = Vector3.Lerp (sfondoLivello10.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        sfondoLivello20.transform.position = Vector3.Lerp (sfondoLivello20.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position,
          new Vector3(centroAmbiente.transform.position.x , pianoLivelli30_39.transform.position.y 
            , pianoLivelli30_39.transform.position.z), 3 * Time.deltaTime);

        sfondoLivello30.transform.position = Vector3.Lerp (sfondoLivello30.transform.position,
          new Vector3(centroAmbiente.transform.position.x , 1
            , sfondoLivello30.transform.position.z), 12 * Time.deltaTime);

        pianoLivelli1_9.SetActive (false);
        pianoLivelli10_19.SetActive (false);
        pianoLivelli20_29.SetActive (true);
        pianoLivelli30_39.SetActive (true);
        pianoLivelli40_49.SetActive (true);
      }

      if (floor == 31)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -6 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 32)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -12 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 33)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -18 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 34)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -24 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 35)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -30 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 36)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -36 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 37)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -42 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 38)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -48 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 39)
      {
        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position, 
          new Vector3(0 , -54 , -5.25f), 3 * Time.deltaTime);
      }

      //PASSAGGIO DA 30.39 A 40.49 E LERP SFONDO 30-39 A 40-49
      /// <summary>
      /// ///FLOOR 40
      /// </summary>
      if (floor == 40)
      {
        pianoLivelli1_9.transform.position = Vector3.Lerp (pianoLivelli1_9.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);

        pianoLivelli10_19.transform.position = Vector3.Lerp (pianoLivelli10_19.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);

        pianoLivelli20_29.transform.position = Vector3.Lerp (pianoLivelli20_29.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);

        pianoLivelli30_39.transform.position = Vector3.Lerp (pianoLivelli30_39.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, -48, -5.25f), 3 * Time.deltaTime);


        sfondoLivello1.transform.position = Vector3.Lerp (sfondoLivello1.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        sfondoLivello10.transform.position = Vector3.Lerp (sfondoLivello10.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        sfondoLivello20.transform.position = Vector3.Lerp (sfondoLivello20.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        sfondoLivello30.transform.position = Vector3.Lerp (sfondoLivello30.transform.position,
          new Vector3 (offsetVistaEsterna.transform.position.x, 0, -5.25f), 3 * Time.deltaTime);

        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position,
          new Vector3(centroAmbiente.transform.position.x , pianoLivelli40_49.transform.position.y 
            , pianoLivelli40_49.transform.position.z), 3 * Time.deltaTime);

        // Rate 15 here, so this background settles faster than the rate-12 ones of earlier
        // transitions.
        sfondoLivello40.transform.position = Vector3.Lerp (sfondoLivello40.transform.position,
          new Vector3(centroAmbiente.transform.position.x , 1 , sfondoLivello40.transform.position.z),15 * Time.deltaTime);

        // Planes 30–39 and 40–49 remain; no branch handles floors above 49, so from floor 50 this
        // block moves nothing.
        pianoLivelli1_9.SetActive (false);
        pianoLivelli10_19.SetActive (false);
        pianoLivelli20_29.SetActive (false);
        pianoLivelli30_39.SetActive (true);
        pianoLivelli40_49.SetActive (true);
      }

      if (floor == 41)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -6 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 42)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -12 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 43)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -18 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 44)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -24 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 45)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -30 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 46)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -36 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 47)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -42 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 48)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -48 , -5.25f), 3 * Time.deltaTime);
      }

      if (floor == 49)
      {
        pianoLivelli40_49.transform.position = Vector3.Lerp (pianoLivelli40_49.transform.position, 
          new Vector3(0 , -54 , -5.25f), 3 * Time.deltaTime);
      }
    }

    //LIFE
    switch(countlife)
    {
    // The icons match the life count; a countlife above 3 matches no case and leaves the icons as
    // they were.
    case 3:
      life1.SetActive(true);
      life2.SetActive(true);
      life3.SetActive(true);
      break;
    case 2:
      life1.SetActive(true);
      life2.SetActive(true);
      life3.SetActive(false);
      break;

    case 1:
      life1.SetActive(true);
      life2.SetActive(false);
      life3.SetActive(false);
      break;
    case 0:
      life1.SetActive(false);
      life2.SetActive(false);
      life3.SetActive(false);
      break;
    default:
      break;
    }

    // Everything below runs only while a run is live; because kill sets stopGame, the countdown
    // also halts, so kill fires once per run until OnReset restores cooldown.
    if (stopGame == false) 
    {
      if (move == true) 
      {

        //PC
        if (Application.platform == RuntimePlatform.WindowsPlayer) 
        {
          // Keyboard control exists only in a Windows standalone build; in the editor
          // Application.platform holds an editor value, so neither input branch runs.
          if (Input.GetKey ("a")) {
            // rotation.z is the quaternion's z component, not an angle: ±0.25 equals sin(θ/2), so
            // the tilt stops near ±29° (2 × asin 0.25 ≈ 28.96°). The check comes before the turn,
            // so one frame can overshoot by up to 15 × deltaTime degrees.
            if (transform.rotation.z >= -0.25) 
            {
              // While centerBar is at or below y 2.2 the bar turns about one end; above it, about
              // the centre. The z and x keys switch the same way at a lower bound of -0.8.
              if (centerBar.transform.position.y <= 2.2f)
              {
                transform.RotateAround (dxBar.transform.position, Vector3.back, 15 * Time.deltaTime);
              } else 
              {
                transform.RotateAround (centerBar.transform.position, Vector3.back, 15 * Time.deltaTime);
              }
            }
          }
          if (Input.GetKey ("q")) {
            if (transform.rotation.z <= 0.25) 
            {
              if (centerBar.transform.position.y <= 2.2f)
              {
                transform.RotateAround (sxBar.transform.position, Vector3.forward, 15 * Time.deltaTime);
              } else {
                transform.RotateAround (centerBar.transform.position, Vector3.forward, 15 * Time.deltaTime);

              }
            }
          }
          if (Input.GetKey ("z")) {
            if (transform.rotation.z <= 0.25) 
            {
              if (centerBar.transform.position.y >= -0.8f)
              {
                transform.RotateAround (dxBar.transform.position, Vector3.forward, 15 * Time.deltaTime);
              } else {
                transform.RotateAround (centerBar.transform.position, Vector3.forward, 15 * Time.deltaTime);

              }
            }
          }
          if (Input.GetKey ("x")) {
            if (transform.rotation.z >= -0.25) 
            {
              if (centerBar.transform.position.y >= -0.8f) 
              {
                transform.RotateAround (sxBar.transform.position, Vector3.back, 15 * Time.deltaTime);
              } else {
                transform.RotateAround (centerBar.transform.position, Vector3.back, 15 * Time.deltaTime);

              }
            }
          }
          // Rotating about a pivot off the bar's centre also shifts its x, so x is snapped back to
          // offsetBar.x every frame and only y and the rotation carry over.
          transform.position = new Vector3 (offsetBar.x, transform.position.y, transform.position.z);
        }
        //FINE PC

        //ANDROID
        if (Application.platform == RuntimePlatform.Android) 
        {
          // Each touch is handled on its own, and Start enables multi-touch, so two fingers, one
          // per half of the screen, can both act in the same frame.
          foreach (Touch touch in Input.touches) 
          {
            // World point of the touch; only its y is used, compared below with the touch's pixel
            // movement this frame (deltaPosition.y) to choose a direction.
            Vector3 posizione = Camera.main.ScreenToWorldPoint (touch.position);
            //per Cubo sinistra
            if (touch.position.x <= Screen.width / 2) 
            {
              // Screen.width / 2 is integer division, so on a screen 1081 pixels wide the split is
              // at 540 and a touch exactly there counts as left.
              if (touch.phase == TouchPhase.Began) 
              {

              }
              if (touch.phase == TouchPhase.Moved) 
              {
                // Left half: the first case turns toward Vector3.back and the second toward
                // Vector3.forward, each about dxBar unless centerBar's height selects the centre,
                // at 20 degrees per second and within the same ±0.25 limit as the keys.
                if (posizione.y < touch.deltaPosition.y) 
                {

                  if (transform.rotation.z >= -0.25) 
                  {
                    if (centerBar.transform.position.y <= 2.2f) 
                    {
                      transform.RotateAround (dxBar.transform.position, Vector3.back, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    } else {
                      transform.RotateAround (centerBar.transform.position, Vector3.back, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    }
                  }
                } 
                else if (posizione.y > touch.deltaPosition.y) 
                {
                  if (transform.rotation.z <= 0.25) 
                  {
                    if (centerBar.transform.position.y >= -0.8f)
                    {
                      transform.RotateAround (dxBar.transform.position, Vector3.forward, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    } else
                    {
                      transform.RotateAround (centerBar.transform.position, Vector3.forward, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    }
                  }

                }
              }
              if (touch.phase == TouchPhase.Ended) 
              {
              }
            }

            //per Cubo destra
            if (touch.position.x > Screen.width / 2) 
            {
              if (touch.phase == TouchPhase.Began) 
              {

              }
              if (touch.phase == TouchPhase.Moved) 
              {


                // Right half mirrors the left, pivoting on sxBar with the directions swapped.
                if (posizione.y < touch.deltaPosition.y) 
                {

                  if (transform.rotation.z <= 0.25) 
                  {
                    if (centerBar.transform.position.y <= 2.2f) 
                    {
                      transform.RotateAround (sxBar.transform.position, Vector3.forward, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    } else {
                      transform.RotateAround (centerBar.transform.position, Vector3.forward, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    }
                  }

                } 
                else if (posizione.y > touch.deltaPosition.y) 
                {
                  if (transform.rotation.z >= -0.25) 
                  {
                    if (centerBar.transform.position.y >= -0.8f)
                    {
                      transform.RotateAround (sxBar.transform.position, Vector3.back, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    } else
                    {
                      transform.RotateAround (centerBar.transform.position, Vector3.back, 20 * Time.deltaTime);
                      posizione.y = touch.deltaPosition.y;
                    }
                  }

                }
              }
            }
          }
          //fix spostamento cube
          transform.position = new Vector3 (offsetBar.x, transform.position.y, transform.position.z);
        }
        //FINE ANDROID

      }
      //FINE MOVE

      cooldown -= 1 * Time.deltaTime;
      // The cast truncates, so 49.7 seconds left shows as 49 and the display reads 0 for the last
      // second.
      count.text = "" + (int)cooldown;
      if (cooldown <= 0) 
      {
        // Clamped so cooldown is not left negative; kill sets stopGame, so neither the countdown
        // nor this branch runs again until the next respawn.
        cooldown = 0;
        kill ();
      }
        
    }

  }
  //FINE UPDATE

  public void OnReset (int i) {

    // i selects the reason: 0, after a lost life, takes one life; 1, after a floor change, and 2,
    // after a retry, only respawn; any other value does nothing. Each path spawns a new ball at
    // spawnBall, restores the bar's start pose and the 50-second countdown, and starts animOnlyGo,
    // which clears stopGame 3 s later.
    if (i == 0) 
    {
      // Three lives give four runs: 3→2→1→0, and the kill that finds 0 goes to game over.
      countlife--;
      Ball = Instantiate (Resources.Load ("Ball") as GameObject);
      Ball.transform.position = spawnBall.transform.position;
      transform.position = offsetBar;
      transform.rotation = Quaternion.Euler (0, 0, 0);
      cooldown = 50;
      count.text = "50";
      StartCoroutine (animOnlyGo ());
    }

    if (i == 1) 
    {
      Ball = Instantiate (Resources.Load ("Ball") as GameObject);
      Ball.transform.position = spawnBall.transform.position;
      transform.position = offsetBar;
      transform.rotation = Quaternion.Euler (0, 0, 0);
      cooldown = 50;
      count.text = "50";

      //anim
      StartCoroutine (animOnlyGo ());
    }
    if (i == 2) 
    {
      Ball = Instantiate (Resources.Load ("Ball") as GameObject);

      Ball.transform.position = spawnBall.transform.position;
      transform.position = offsetBar;
      transform.rotation = Quaternion.Euler (0, 0, 0);
      cooldown = 50;
      count.text = "50";

      StartCoroutine (animOnlyGo ());
    }

  }

  /// <summary>
  /// Clears stopGame after 3 s of scaled time, the same delay animOnlyGo has but without any
  /// animation.
  /// </summary>
  IEnumerator gamestart()
  {
    yield return new WaitForSeconds(3f);
    stopGame = false;
  }

  /// <summary>
  /// Full 3-2-1-go countdown: the four animators are enabled 1, 2.5, 4 and 5.5 s after the start,
  /// play resumes at 7 s, and at 8 s they are disabled and rebound so they start from their default
  /// state the next time they are enabled.
  /// </summary>
  IEnumerator anim()
  {
    //3 sconta --- 1st attesa
    yield return new WaitForSeconds(1f);
    anim3.enabled = true;
    //2 sconta --- 2st attesa
    yield return new WaitForSeconds(1.5f);
    anim2.enabled = true;
    //1 sconta --- 3st attesa
    yield return new WaitForSeconds(1.5f);
    anim1.enabled = true;
    //go --- 4st attesa
    yield return new WaitForSeconds(1.5f);
    animgo.enabled = true;
    //abilitiamo movimento
    yield return new WaitForSeconds(1.5f);
    stopGame = false;
    //disablitiamo anim prepartita
    yield return new WaitForSeconds(1f);
    anim3.enabled = false;
    anim2.enabled = false;
    anim1.enabled = false;
    animgo.enabled = false;
    anim3.Rebind();
    anim2.Rebind();
    anim1.Rebind();
    animgo.Rebind();

  }

  /// <summary>
  /// Short form used by Start and every respawn: the go animator at 1.5 s, play at 3 s, reset at 4
  /// s. All waits use scaled time, so while timeScale is 0 (pause, tutorial) the sequence and play
  /// wait too.
  /// </summary>
  IEnumerator animOnlyGo()
  {
    //go --- 4st attesa
    yield return new WaitForSeconds(1.5f);

    animgo.enabled = true;
    //abilitiamo movimento
    yield return new WaitForSeconds(1.5f);
    stopGame = false;
    //disablitiamo anim prepartita
    yield return new WaitForSeconds(1f);

    animgo.enabled = false;
    animgo.Rebind();

  }

  ////////////////////////////////////////////KILL
  public void kill () {

    // Set first so that Update stops input and the countdown while the death is handled.
    stopGame = true;
    // With a life left (1 to 3) the ball is respawned half a second later through killSec;
    // otherwise the run ends.
    if (countlife >= 1) 
    {
      source.PlayOneShot (lostLife, 1f);
      StartCoroutine (killSec ());
    }
    else 
    {
      source.PlayOneShot (lostLife, 1f);
      // Blocks OnPause, which OnApplicationPause also goes through, so the pause panel cannot open
      // over the game-over panel.
      onGameoverActive = true;
      Destroy (Ball);
      gameoverTxt.text = "GameOver";
      // OnRiprova later disables and rebinds this animator.
      gameoverLife.enabled = true;
      StartCoroutine (gameoverdelay ());

    }
  }

  /// <summary>
  /// The ball is destroyed before the first wait, so it is gone before kill returns.
  /// </summary>
  IEnumerator killSec () {
    Destroy (Ball);
    yield return new WaitForSeconds (.5f);
    OnReset (0);
  }

  /// <summary>
  /// Two seconds of scaled time let the sound and the life animation play before the panel opens
  /// and time stops.
  /// </summary>
  IEnumerator gameoverdelay () {
    yield return new WaitForSeconds (2f);
    pannelloGameover.SetActive (true);
    Time.timeScale = 0;
  }

  /// <summary>
  /// Same end state as gameoverdelay, reached at once without the wait.
  /// </summary>
  public void GameoverOnskipADS () {
    pannelloGameover.SetActive (true);
    Time.timeScale = 0;
  }

  /// <summary>
  /// The order matters: timeScale goes back to 1 before OnReset so animOnlyGo's waits can run, and
  /// lives are refilled before OnReset(2), which takes none.
  /// </summary>
  public void OnRiprova () { 
    onGameoverActive = false;
    gameoverLife.enabled = false;
    gameoverLife.Rebind ();
    pannelloGameover.SetActive (false);
    Time.timeScale = 1;
    countlife = 3;
    OnReset (2);
  }

  /// <summary>
  /// Only shows the panel and stops time; stopGame is untouched, so play resumes once OnContinue
  /// restores timeScale.
  /// </summary>
  public void OnPause () {
    if (onGameoverActive == false) 
    {
      pannelloPausa.SetActive (true);
      Time.timeScale = 0;
    }
  }

  public void OnContinue () { 
    source.PlayOneShot (noticeSound, 1f);
    pannelloPausa.SetActive (false);
    // The tutorial and the game-over panel keep time stopped until they are closed.
    if (tutorial1.activeSelf == false && pannelloGameover.activeSelf == false) 
    {
      Time.timeScale = 1;
    }
  }

  /// <summary>
  /// Time.timeScale is global and carries into the next scene, so it is restored before scene 0
  /// loads; the ads counter is zeroed here, and Start sets it to 2 again when this scene loads.
  /// </summary>
  public void OnMenu () { 
    source.PlayOneShot (noticeSound, 1f);
    Time.timeScale = 1;

    //controllo contatore ADS
    contatoreADS = 0;
    //fine controllo contatore ADS

    SceneManager.LoadScene (0);
  }

  /// <summary>
  /// Freezes input and removes the ball at once, leaving the floor change and respawn to
  /// delayFloorUP.
  /// </summary>
  public void OnFloorUP () {

    source.PlayOneShot (nextLevel, 1f);

    stopGame = true;

    StartCoroutine (delayFloorUP ());
    Destroy (Ball);

  }

  /// <summary>
  /// After 2 s the floor advances, floors 10, 20, 30 and 40 are saved under "Floor", OnReset(1)
  /// resets bar and ball, and the five-second lerp window opens. Because floor changes first,
  /// Update runs the branch for the new floor: going from 9 to 10 slides plane 1–9 out and 10–19
  /// in.
  /// </summary>
  IEnumerator delayFloorUP () {
    yield return new WaitForSeconds (2f);
    floor++;
    if (floor == 1) {
      PlayerPrefs.SetInt ("Floor", 1);
    }

    if (floor == 10) {
      PlayerPrefs.SetInt ("Floor" , 10);
    }
    if (floor == 20) {
      PlayerPrefs.SetInt ("Floor", 20);
    }
    if (floor == 30) {
      PlayerPrefs.SetInt ("Floor", 30);
    }
    if (floor == 40) {
      PlayerPrefs.SetInt ("Floor", 40);
    }
    pianoLerpbool = true;
    OnReset (1);
    yield return new WaitForSeconds (5f);
    pianoLerpbool = false;
  }



  //MENU SEELZECT_LEVELS FUNZIONE
  IEnumerator CheckLevelForUpgradeScreen ()
  {

    // Menu.levelSelect picks the starting floor; values other than 1, 10, 20, 30 and 40 match no
    // case and leave floor at the 1 set in Start. A block start opens the same five-second lerp
    // window as a floor change.
    switch (Menu.levelSelect) 
    {

    case 1:
      floor = 1;
      yield return null;
      break;

    case 10:
      floor = 10;
      pianoLerpbool = true;
      yield return new WaitForSeconds (5f);
      pianoLerpbool = false;
      break;

    case 20:
      floor = 20;
      pianoLerpbool = true;
      yield return new WaitForSeconds (5f);
      pianoLerpbool = false;
      break;

    case 30:
      floor = 30;
      pianoLerpbool = true;
      yield return new WaitForSeconds (5f);
      pianoLerpbool = false;
      break;

    case 40:
      floor = 40;
      // Logs Firebase Analytics' standard post-score event with a score of 40 when play starts at
      // floor 40.
      FirebaseAnalytics.LogEvent(
        FirebaseAnalytics.EventPostScore,
        FirebaseAnalytics.ParameterScore,
        40);//score value non utilizzato per ora
      pianoLerpbool = true;
      yield return new WaitForSeconds (5f);
      pianoLerpbool = false;
      break;

    }

  }

  /// <summary>
  /// Shows the tutorial 0.5 s in and stops time, which also holds animOnlyGo's pending wait, so
  /// play does not start until OnOkTutorial restores timeScale.
  /// </summary>
  IEnumerator onTutorial ()
  {
    yield return new WaitForSeconds(0.5f);
    tutorial1.SetActive (true);
    Time.timeScale = 0f;
  }

  public void OnOkTutorial ()
  {
    source.PlayOneShot (noticeSound, 1f);
    tutorial1.SetActive (false);
    Time.timeScale = 1f;
  }

  void OnApplicationPause(bool pause)
  {
    // Focus loss opens the pause panel and focus return resumes at once, so the player comes back
    // to a running game, not to the paused panel, unless the tutorial or the game-over panel is
    // still showing; a game-over panel is not reopened because OnPause checks onGameoverActive.
    if (pause) {OnPause ();} else {OnContinue();}
  }

  /// <summary>
  /// Shows the final background panel and changes nothing else, so time and stopGame stay as they
  /// are.
  /// </summary>
  public void OnEndGame ()
  {
    pannelloSfondoFinale.SetActive (true);
    
  }

}
