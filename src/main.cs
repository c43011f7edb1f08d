/*
 * Runs a falling-ball puzzle in a 7 by 11 pit as one Unity MonoBehaviour. Update moves an integer
 * state machine held in gGameState through the menu, skin selection, play, tutorial, game over and
 * high-score entry, and OnGUI draws the screen for the current state with immediate-mode GUI.
 * During play and the tutorial, RunGame runs fixed engines each frame over the shared table array:
 * balls appear at the top and fall, slide or are pushed, runs of equal balls upgrade to the next
 * type, and punishment and bonus modes run on millisecond timers. OnGUI and Update talk through
 * flags such as gPressedButton, startPressed and gBackPressed, which OnGUI sets and Update
 * consumes and resets. Every screen is laid out in 1080 by 1920 native units; PropRect and
 * GUI.matrix map these units to the screen, and CheckTouchAreas maps mouse positions back to pit
 * arrows and column buttons.
 */
using System;
using UnityEngine;

/*
    main
    Main script

*/

[System.Serializable]
public class main : MonoBehaviour {

    /// <summary>
    /// Tutorial captions indexed by tTextNum. Start fills entries 0 to 21 and OnGUI draws
    /// gtext[tTextNum] while the tutorial runs, so the script in TutorialEngine must raise tTextNum
    /// in step with these texts.
    /// </summary>
    public	string[] gtext;
    /// <summary>
    /// Size of the layout every screen is designed in. PropRect and OnGUI's GUI.matrix convert
    /// these native units to pixels, and CheckTouchAreas converts mouse pixels back into them.
    /// </summary>
    public	float native_width = 1080;
    public	float native_height = 1920;
    /// <summary>
    /// Offsets derived by CalculateGraphicsConstants: half of the native width or height that is
    /// left over when the layout is shrunk to the 0.6 aspect ratio.
    /// </summary>
    public	float gDX;
    public	float gDY;
    /// <summary>
    /// Scale factors from CalculateGraphicsConstants, where 1 means no shrinking on that axis.
    /// PropRect scales rectangles toward the native centre by these values.
    /// </summary>
    public	float gPX;
    public	float gPY;
    /// <summary>
    /// Screen size used for the last layout calculation. Update recomputes the layout and touch
    /// areas as soon as Screen.width or Screen.height differs from it.
    /// </summary>
    public	int gScreenWidth;
    public	int gScreenHeight;
    /// <summary>
    /// When true, PropRect shrinks the layout so it keeps a 0.6 width-to-height ratio. When false,
    /// the native layout is stretched over the whole screen. The maximize and minimize buttons in
    /// OnGUI toggle it.
    /// </summary>
    public	bool gPropDisplay = true;
    /// <summary>
    /// Controls whether OnGUI shows the maximize/minimize toggle. CalculateGraphicsConstants clears
    /// it when the screen is already within 0.01 of the 0.6 ratio.
    /// </summary>
    public	bool gMaximizeEnabled = true;
    public	Camera cam;
    public	GameObject HiscoreManager;
    public	GameObject[] clone;
    public	GameObject menuStart;
    public	GUIStyle gsMainMenu;
    public	GUIStyle gsTitle;
    public	GUIStyle gsScoreback;
    public	GUIStyle gsStartButton;
    public	GUIStyle gsQuitButton;
    public	GUIStyle gsHelpButton;
    public	GUIStyle gsOKButton;
    public	GUIStyle gsCancelButton;
    public	GUIStyle gsButton;
    public	GUIStyle gsColorBlack;
    public	GUIStyle gsGameTexts;
    public	GUIStyle gsGameOver;
    /// <summary>
    /// Ball sprite sheets, which Start fills at indices 1 to 13. DrawObject picks an odd index for
    /// each object type, and the next even index for a ball falling straight down. Index 13 is the
    /// explosion sheet.
    /// </summary>
    public	Texture[] imageBall;
    public	GUIStyle gsGameControl;
    public	GUIStyle gsRadioOn;
    public	GUIStyle gsRadioOff;
    public	GUIStyle gsToggle;
    public	GUIStyle gsSelectCircle;
    public	GUIStyle gsTutorTexts;
    public	GUIStyle gsTutorTextsShadow;
    public	GUIStyle gsHiScores;
    public	GUIStyle gsHiScoresShadow;
    public	GUIStyle gsMaximize;
    public	GUIStyle gsMinimize;
    public	GUIStyle gsEnterHiscore;
    public	GUIStyle gsEditHiscore;
    public	GUIStyle gsDarkBack;
    public	GUIStyle gsEmptyStyle;
    public	GUIStyle gsPlayfield2;
    public	GUIStyle gsHelpContpic;
    public	GUIStyle gsHelpContpic2;
    public	GUIStyle gsHelpZball;
    public	GUIStyle gsHelpKball;
    public	GUIStyle gsHelpSball;
    public	GUIStyle gsHelpPball;
    public	GUIStyle gsHelpBball;
    public	Texture[] snowflake;
    /// <summary>
    /// Skin names shown by DrawSkinSelection for indices 0 to 6. The remaining slots are empty
    /// strings.
    /// </summary>
    public	string[] gSkinName;
    /// <summary>
    /// Score-label colors indexed by gSelectedSkin. Indices 0 to 6 match the skins, and 12 is the
    /// tutorial color that StartTutorial selects.
    /// </summary>
    public	Color[] levelColor;
    /// <summary>
    /// Button code passed from OnGUI to Update. A screen's OK button writes 10 * gGameState and the
    /// skin screen's Back writes 10 * gGameState + 1. The Update handler that acts on the code
    /// resets it to 0.
    /// </summary>
    public	int gPressedButton;
    public	int gSelectedSkin;
    /// <summary>
    /// Skin last confirmed by the player. It is kept in PlayerPrefs under "SelBack" and preselected
    /// when the skin screen opens.
    /// </summary>
    public	int gSelBack;
    /// <summary>
    /// Set for the 2-second drop-all punishment. While it is true, GenerateBall adds no random
    /// balls.
    /// </summary>
    public	bool gDropAllMode;
    /// <summary>
    /// Gates both the random ball generator and the tutorial script. In a normal game,
    /// GenerateStartBalls sets it only after both opening rows have been placed.
    /// </summary>
    public	bool gPutPossible;
    /// <summary>
    /// Set by GenerateBall when the top row is full. Update then switches to game over and plays
    /// the game-over sound.
    /// </summary>
    public	bool gEndGame;
    /// <summary>
    /// While true, TryMoveObject lets a ball that cannot fall slide diagonally down into a free
    /// neighbouring column, so tall stacks collapse.
    /// </summary>
    public	bool gSlipMode;
    /// <summary>
    /// While true, TryExplode checks only the four diagonal directions. A completed run of seven
    /// FBALLs clears it in EightBlack.
    /// </summary>
    public	bool gDiagonalMode;
    /// <summary>
    /// Bonus chain level, where 0 means no bonus window is open. The next seven-FBALL run inside
    /// the window pays gBonusMode squared times 1000, and DrawPlayfield shows that amount.
    /// </summary>
    public	int gBonusMode;
    /// <summary>
    /// Pending punishment code from 3 to 7. It is set just before GeneratePunish, which applies it
    /// and resets it to 0.
    /// </summary>
    public	int gPunishtype;
    public	int gScore;
    public	string gHiscoreName;
    /// <summary>
    /// Index into gtext of the tutorial caption currently shown.
    /// </summary>
    public	int tTextNum;
    /// <summary>
    /// Timers for active punishments, with one slot per punishment code minus 3. The three arrays
    /// hold whether the punishment runs, how many milliseconds it has run and its duration.
    /// ExecutePunish advances them and ends the effect once the count passes the duration.
    /// </summary>
    public	bool[] punishExists;
    public	int[] punishCounter;
    public	int[] punishCounterDest;
    /// <summary>
    /// Milliseconds since StartPlay. It speeds up ball generation and raises the explosion score
    /// multiplier. Collecting five punishment balls takes 60000 off it.
    /// </summary>
    public	float gGameTime;
    public	AudioSource gSoundCamera;		//sound source for mainmenu camera
    public	AudioSource gSoundBall;			//sound source for balls
    public	AudioSource gSoundModes;		//sound source for modes
    public	AudioSource gSoundBeep;			//sound source for warning
    public	AudioClip	clipBallKocc;
    public	AudioClip	clipBallSlip;
    public	AudioClip	clipGameover;
    public	AudioClip	clipDiagonalMode;
    public	AudioClip	clipEndDiagonal;
    public	AudioClip	clipSlipMode;
    public	AudioClip	clipEndSlip;
    public	AudioClip	clipFiveBalls;
    public	AudioClip	clipFiveBricks;
    public	AudioClip	clipBonusReached;
    public	AudioClip	clipBonusStarts;
    public	AudioClip	clipBeep;
    public	AudioClip	clipNewhiscore;
    /// <summary>
    /// Touch rectangles in native units, built by BuildTouchAreas in this order: numRows left arrow
    /// strips, numRows right arrow strips, then numCols column buttons. That is 29 rectangles with
    /// the default grid.
    /// </summary>
    public	Rect[] touchArea;

    /// <summary>
    /// Game states held in gGameState. These are instance fields, not constants, so the switch
    /// statements repeat their values as literal case labels. Changing a value here means changing
    /// those labels too.
    /// </summary>
    public	int GS_GAME_STARTING            = 1;
    public	int GS_RESTART_MAIN_MENU        = 2;
    public	int GS_MAIN_MENU                = 3;
    public	int GS_START_PLAY               = 4;
    public	int GS_RUN_GAME                 = 5;
    public	int GS_END_GAME                 = 6;
    public	int GS_GAME_OVER                = 7;
    public	int GS_HIGH_SCORE_START         = 8;
    public	int GS_SELECT_SKIN              = 9;
    public	int GS_ENTER_HISCORE            = 10;
    public	int GS_HELP_SCREEN1             = 11;
    public	int GS_HELP_SCREEN2             = 12;
    public	int GS_RUN_TUTORIAL             = 20;
    
    /// <summary>
    /// Object types stored in FIELDOBJECT.objtype. The random generators draw from the range 2 to 8
    /// (PBALL to SBALL) and replace PUNISHBOMB, which falls inside that range, with ZBALL.
    /// CheckLength upgrades ZBALL to KBALL, then SBALL, PBALL, FBALL and finally EXPLODE.
    /// </summary>
    public	int NOTHING                     = 1;
    public	int PBALL                       = 2;
    public	int KBALL                       = 3;
    public	int ZBALL                       = 4;
    public	int FBALL                       = 5;
    public	int PUNISHBALL                  = 6;
    public	int PUNISHBOMB                  = 7;
    public	int SBALL                       = 8;
    public	int BRICK                       = 9;
    public	int EXPLODE                     = 10;
    public	int PUNISHNUMBERS               = 7;
    /// <summary>
    /// Left at 0 and passed as the logic state for standing objects.
    /// </summary>
    public	int LIVING;
    /// <summary>
    /// Movement states. MOVEDL, MOVEDR and MOVEDD are one-cell diagonal slides and falls. MOVELL
    /// and MOVERR are whole-row pushes that wrap around.
    /// </summary>
    public	int STANDING                    = 2;
    public	int MOVEDL                      = 3;
    public	int MOVEDR                      = 4;
    public	int MOVEDD                      = 5;
    public	int MOVELL                      = 6;
    public	int MOVERR                      = 7;
    /// <summary>
    /// Passing COUNT_INIT to InitObject for a counter means "use that counter's default length".
    /// </summary>
    public	int COUNT_INIT                  = 0;
    /// <summary>
    /// Each animation frame lasts 21 ms and frames run from 0 to 23, so one cycle takes 24 * 21 =
    /// 504 ms, about one move.
    /// </summary>
    public	int ANIMCOUNT                   = 21;
    /// <summary>
    /// Left at 0, so ordinary balls get no logic timer.
    /// </summary>
    public	int BLOGSTATELENGTH;
    /// <summary>
    /// Durations in milliseconds: an explosion object lives 1000 ms, a move takes 500 ms, and a
    /// punishment bomb's fuse lasts 10000 ms.
    /// </summary>
    public	int ELOGSTATELENGTH             = 1000;
    public	int MOVSTATELENGTH              = 500;
    public	int PBOMBSTATELENGTH            = 10000;
    public	int MAXANIMSTATES               = 24;
    /// <summary>
    /// Cell states stored in TABLEFIELD.fieldstate: a standing object, an object leaving the cell
    /// toward destx/desty, or an empty cell. An empty cell can still be reserved through its movein
    /// flag.
    /// </summary>
    public	int OBJSTAY                     = 1;
    public	int MOVEOUT                     = 2;
    public	int NOOBJECT                    = 3;
    /// <summary>
    /// Actions for GenerateBall. ACTION_INIT resets its timer; any other value runs the generator.
    /// </summary>
    public	int ACTION_DRAW                 = 1;
    public	int ACTION_ASK                  = 2;
    public	int ACTION_INIT                 = 3;
    public	int ACTION_SET                  = 4;
    public	int ACTION_CLOSE                = 5;
    public	int ACTION_FADE                 = 6;
    public	int ACTION_WORK                 = 7;
    
    /// <summary>
    /// Sound identifiers for PlaySound, which switches on their literal values.
    /// </summary>
    public	int SND_DIAGONALPUNISH          = 1;
    public	int SND_PUNISHBONUS             = 2;
    public	int SND_SLIPPUNISH              = 3;
    public	int SND_UHH                     = 4;
    public	int SND_DIAGONALPUNISHEND       = 5;
    public	int SND_BONUSCOMING             = 6;
    public	int SND_BONUS1                  = 7;
    public	int SND_SLIPPUNISHEND           = 8;
    public	int SND_KOCCAN                  = 9;
    public	int SND_GURUL                   = 10;
    public	int SND_GAMEOVER                = 11;
    public	int SND_BEEP                    = 12;
    public	int SND_NEW_HISCORE             = 13;
    
    /// <summary>
    /// Pit cells, numCols by numRows, indexed as x + numCols * y. Row y = 0 is the bottom, and row
    /// numRows - 1 is the top, where new balls appear.
    /// </summary>
    public	TABLEFIELD[] table;
    /// <summary>
    /// Slots for the falling menu flakes, each stored in a Rect used as a record. x is the
    /// horizontal position, or -1 for a free slot. y is the fall distance in tenths of native
    /// units, and height is the speed. width is set to a ball type when the slot is filled and
    /// replaced by the sideways sway in the same MoveSnowflakes call.
    /// </summary>
    public int numMenuBalls = 40;
    public Rect[] menuBalls;

    public	bool startPressed;
    public	bool quitPressed;
    public	bool helpPressed;
    /// <summary>
    /// Pit size. The table, touchArea and all tutorial coordinates depend on these values.
    /// </summary>
    public	int numRows = 11;
    public	int numCols = 7;
    public	int gGameState;
    public	int gElapsedTime;
    /// <summary>
    /// setGUIMatrixTXT requests a GUI matrix that also applies gPX/gPY so text shrinks with the
    /// layout, and guiMatrixTXTState records whether that matrix is active. PropRect changes
    /// GUI.matrix only when the two differ.
    /// </summary>
    public	bool setGUIMatrixTXT;
    public	bool guiMatrixTXTState;
    /// <summary>
    /// World score loading. reloadWorldHiscores asks for a fetch, which Update starts once no score
    /// post is pending. loadWorldHiscoresRunning stays true until hiscore_manager reports the fetch
    /// complete.
    /// </summary>
    public	bool reloadWorldHiscores;
    public	bool loadWorldHiscoresRunning;
    /// <summary>
    /// Milliseconds accumulated toward the next menu flake. GenerateSnowflakes adds one flake per
    /// 1000 ms.
    /// </summary>
    public	int GMBgenTime;
    /// <summary>
    /// Amplitude of the flake sway in native units. It also serves as the margin kept from both
    /// sides when a flake is placed.
    /// </summary>
    public	float dAmp = 100;
    /// <summary>
    /// Tutorial millisecond counter. It advances every frame and is reset by the steps that wait on
    /// time.
    /// </summary>
    public	long TEtimer;
    public	int gTutStep;
    /// <summary>
    /// Input the tutorial allows, set by SetPossibleInput and read by CheckClickEnabled. The pairs
    /// are row ranges for the left arrows, row ranges for the right arrows, and a column range for
    /// the column buttons; -1 disables a group.
    /// </summary>
    public	int gly1;
    public	int gly2;
    public	int gry1;
    public	int gry2;
    public	int gdx1;
    public	int gdx2;
    /// <summary>
    /// Progress of the two opening rows: 0 before the first row, 1 after it, 2 after the second,
    /// and 3 once random generation has been enabled.
    /// </summary>
    public	int GSBnumGeneratedRows;
    /// <summary>
    /// Milliseconds since the last randomly generated ball.
    /// </summary>
    public	int GBlastTime;
    /// <summary>
    /// Number of types the random generators pick from, set in the constructor.
    /// </summary>
    public	int GBballtypes;
    public	int generated;
    public	int DABballtypes;
    /// <summary>
    /// Countdown beeps already played in the current bonus window.
    /// </summary>
    public	int EPnumTic;
    /// <summary>
    /// Preferred slide direction in slip mode for middle columns, either "l" or "r".
    /// </summary>
    public	string TMOdirection = "l";
    /// <summary>
    /// Milliseconds that drive the pulsing of the tutorial's selection circles.
    /// </summary>
    public	long DECtime;
    /// <summary>
    /// Pit position and cell size in native units. Drawing and the touch areas derive every cell
    /// rectangle from these.
    /// </summary>
    public	int pitTop = 116;
    public	int pitLeft = 115;
    public	int ballHeight = 127;
    public	int ballWidth = 121;
    /// <summary>
    /// Sprite sheet frame sizes. Ball sheets are 8 frames wide, with each frame row 2 * uvSlice
    /// tall. Explosion sheets use strips about a ninth of the texture width.
    /// </summary>
    public	float uvSlice = 0.125f;
    public	float exSlice = 0.1111f;
    /// <summary>
    /// The value gDiagonalMode had in the previous DrawPlayfield call, used to restart the banner
    /// blink when the mode begins.
    /// </summary>
    public	bool DPdiagonalMode;
    public	long dBlinkTimer;
    /// <summary>
    /// Help screen animation state. DHCalpha fades the second picture in and out,
    /// DHCstep/DHCstepCount drive the color demo, and DHC2step/DHC2stepCount drive the punishment
    /// demo. The sound flags keep each step's sound to a single play.
    /// </summary>
    public	float DHCalpha;
    public	bool DHCalphaAdd = true;
    public	int DHCstep = 1;
    public	float DHCstepCount = -150;
    public	bool DHCsoundStarted;
    public	int DHC2step = 1;
    public	float DHC2stepCount;
    public	bool DHC2soundStarted;
    /// <summary>
    /// Whether Escape was up in the previous OnGUI call, so a held key produces only one back
    /// press.
    /// </summary>
    public	bool OGUIescEnabled = true;
    /// <summary>
    /// Back request, set by Escape in OnGUI and cleared by whichever screen acts on it.
    /// </summary>
    public	bool gBackPressed;
    /// <summary>
    /// OnGUI calls since the last Update. Unity may call OnGUI several times per frame, so
    /// frame-timed animations advance only on call 1.
    /// </summary>
    public	int gNumGUICall;

/// <summary>
/// Instance field initializers cannot read other instance fields, so the type counts are computed
/// here: SBALL - PBALL + 1 = 8 - 2 + 1 = 7 types.
/// </summary>
public main()
{
    GBballtypes = SBALL - PBALL + 1;
    DABballtypes = SBALL - PBALL + 1;
}
    
//----------------------------Initialization-----------------------------

public virtual void Start()
{
    // The array has room for 30 captions; entries 0 to 21 are filled below.
    gtext = new String[30];
    gtext[0] = "Here's the pit with colored balls falling into it.";
    gtext[1] = "You can move them horizontally (click the selected arrow)...";
    gtext[2] = "...and vertically. In this case the ones exiting at the bottom will re-enter at the top.";
    gtext[3] = "The aim is to get balls of the same color side by side horizontally, vertically or diagonally!";
    gtext[4] = "A certain number of balls of the same color switch colors. Three green ones will turn to blue...";
    gtext[5] = "Four blue ones will turn yellow...";
    gtext[6] = "Five yellow ones turn red...";
    gtext[7] = "Six red ones will turn brown, but sometimes it is better to take a side-way to get the ball quicker into the right place...";
    gtext[8] = "Finally the 7 brown ones disappear from the pit!";
    gtext[9] = "Now you have 15 seconds to collect 7 brown ones again! If you succeed, you'll be rewarded with 1000 points!";
    gtext[10] = "IMPORTANT!!! If you succeed to get 7 brown balls several times within 15 seconds, rewards will increase!";
    gtext[11] = "You can collect balls of the same color vertically as well.";
    gtext[12] = "Punishment balls could cause some trouble...";
    gtext[13] = "When you collect 3 of these, as a punishment, from this point on, only diagonally arranged balls will change their color! This is DIAGONAL MODE.";
    gtext[14] = "DIAGONAL MODE ends as soons as you collect the 7 brown balls. There are no two ways about it: you have to start collecting diagonally...";
    gtext[15] = "Four blue ones switch to yellow...";
    gtext[16] = "You've almost got it! WARNING! 5 yellow ones turn to red, 6 red ones - to brown, and the 7 brown ones disappear. All these happen at the same time as soon as you push the 5. yellow ball to its place!!!";
    gtext[17] = "At last! This is the end of the DIAGONAL MODE.";
    gtext[18] = "You can collect 4 punishment balls simultaneously, this will not result in such severe consequences...";
    gtext[19] = "...on the contrary, in such cases balls standing on top of each other collapse, and therefore will not form outstanding columns. This is SLIP MODE lasting for 30 seconds.";
    gtext[20] = "You could also collect 5 punishment balls - see this clear example. This action is rewarded with 10000 points. Also, the speed of the balls will decrease a little bit...";
    gtext[21] = "That's it: time to play!!";

    HiscoreManager = GameObject.Find("Highscore Manager");

    // Each cell gets its own TABLEFIELD and FIELDOBJECT, which every later step writes into.
    // InitTable only resets them and never reallocates.
    table = new TABLEFIELD[numRows * numCols];
    for (int i = 0; i < numCols; i++)
	for (int j = 0; j < numRows; j++)
	{
		table[i + numCols * j] = new TABLEFIELD();
		table[i + numCols * j].@object = new FIELDOBJECT();
	}
	
	// One slot per punishment code minus 3.
	punishExists = new bool[PUNISHNUMBERS];
	punishCounter = new int[PUNISHNUMBERS];
	punishCounterDest = new int[PUNISHNUMBERS];

    imageBall = new Texture[16];
    imageBall[1] = (Texture) Resources.Load("zold_old_k", typeof(Texture));
    imageBall[2] = (Texture) Resources.Load("zold_le_k", typeof(Texture));
    imageBall[3] = (Texture) Resources.Load("kek_old_k", typeof(Texture));
    imageBall[4] = (Texture) Resources.Load("kek_le_k", typeof(Texture));
    imageBall[5] = (Texture) Resources.Load("sarga_old_k", typeof(Texture));
    imageBall[6] = (Texture) Resources.Load("sarga_le_k", typeof(Texture));
    imageBall[7] = (Texture) Resources.Load("piros_old_k", typeof(Texture));
    imageBall[8] = (Texture) Resources.Load("piros_le_k", typeof(Texture));
    imageBall[9] = (Texture) Resources.Load("barna_old_k", typeof(Texture));
    imageBall[10] =(Texture)  Resources.Load("barna_le_k", typeof(Texture));
    imageBall[11] =(Texture)  Resources.Load("tegla_old_k", typeof(Texture));
    imageBall[12] =(Texture)  Resources.Load("tegla_le_k", typeof(Texture));
    imageBall[13]= (Texture) Resources.Load("ball_end", typeof(Texture));

    snowflake = new Texture[1];
    snowflake[0] = (Texture) Resources.Load("flake",typeof(Texture));

    gSkinName = new string[16];
    gSkinName [0] = "Spheriopolis";
    gSkinName [1] = "Rune Lore";
    gSkinName [2] = "Glass-Tech";
    gSkinName [3] = "Orientalism";
    gSkinName [4] = "Jungle";
    gSkinName [5] = "Retrospective";
    gSkinName [6] = "C64";

    // Skin slots without a name get empty strings.
    for (int i = 7; i < 16; i++)
        gSkinName[i] = String.Empty;

    levelColor = new Color[13];                //level     speheri rune    glass   orient  jungle
    levelColor[0]= new Color(0.73f, 0.88f, 1.00f, 1.00f);   //scorecolor       '*'
    levelColor[1]= new Color(0.70f, 0.565f, 0.165f, 1.00f); //scorecolor           '*'
    levelColor[2]= new Color(0.85f, 0.88f, 1.00f, 1.00f);   //scorecolor                   '*'
    levelColor[3]= new Color(0.82f, 0.41f, 0.00f, 1.00f);   //scorecolor                   '*'
    levelColor[4]= new Color(0.84f, 0.94f, 0.50f, 1.00f);   //scorecolor                           '*'
    levelColor[5]= new Color(0.93f, 0.81f, 0.50f, 1.00f);   //scorecolor                                   '*'
    levelColor[6]= new Color(0.37f, 0.97f, 1.00f, 1.00f);   //scorecolor                                           '*'


    // Used while the tutorial runs, because StartTutorial sets gSelectedSkin to 12.
    levelColor[12]= new Color(0.976f, 0.627f, 0.392f, 1.00f);   //tutorial text color

    // Every flake slot starts free.
    menuBalls = new Rect[numMenuBalls];
    InitMenuBalls();
    
    // 2 * 11 + 7 = 29 rectangles: left arrows, then right arrows, then column buttons.
    touchArea = new Rect[(2 * numRows + numCols)];
    
    // BuildTouchAreas goes through PropRect, so the scale factors must be computed first.
    CalculateGraphicsConstants();
    BuildTouchAreas();
    
    cam.backgroundColor = Color.black;
    
    // Marks no score post as pending, so Update can start the first world score fetch.
    hiscore_manager.wwwPostScoreComplete = true;
    // On the first run skin 0 is stored; later runs read the saved skin.
    if (!PlayerPrefs.HasKey("SelBack"))
    {
	    gSelBack = 0;
    	PlayerPrefs.SetInt ("SelBack", gSelBack);
    }
    else
	    gSelBack = PlayerPrefs.GetInt("SelBack");

    // From this state Update builds the main menu and requests the world scores.
    gGameState = GS_GAME_STARTING;
}


//----------------------------Utilities----------------------------------

 public virtual void CalculateGraphicsConstants()
 {
 	// Fits an area with a 0.6 width-to-height ratio onto the screen. On a 1920x1080 landscape
 	// screen the ratio is 1.78, so the width is cut to 0.6 * 1080 = 648 px. Then gPX = 648 / 1920
 	// = 0.3375, which is 364.5 native units wide, and gDX = (1080 - 364.5) / 2 = 357.75.
 	float cur_width = Screen.width;
 	float cur_height = Screen.height;
 	float ew_width = 0;
 	float ew_height = 0;
 	float d_ratio = 0.6f;
 	gScreenWidth = Screen.width;
 	gScreenHeight = Screen.height;
 	gDX = 0;
 	gDY = 0;
 	gPX = 1;
 	gPY = 1;
 	gMaximizeEnabled = true;
 	// The screen is more than 0.01 wider than the target ratio, so only the horizontal axis
 	// shrinks.
 	if (cur_width/cur_height-d_ratio>0.01f) {
        ew_width = (d_ratio * cur_height);
     	gPX = ew_width/cur_width;
 		ew_width = native_width*ew_width/cur_width;
 		gDX = (native_width - ew_width)*0.5f;
 		}
 	else if (cur_width/cur_height-d_ratio<-0.01f) {
        ew_height = (cur_width / d_ratio);
        gPY = ew_height/cur_height;
		ew_height = native_height*ew_height/cur_height;
		gDY = (native_height - ew_height)*0.5f;
		}
	else {
        gPropDisplay = false;
		gMaximizeEnabled = false;
		}
 }

/// <summary>
/// Converts a native rectangle for drawing. Without proportional display it is returned unchanged
/// and OnGUI's matrix stretches it. Otherwise it is scaled toward the native centre (540, 960) by
/// gPX/gPY and rounded. For example, with gPY = 0.75 a y of 0 becomes 960 - 960 * 0.75 = 240, which
/// equals gDY.
/// </summary>
public virtual Rect PropRect (float x, float y, float width, float height)
{
	Rect prop = new Rect(); 
    float origo_x, origo_y;
	if (!gPropDisplay) {
		prop.x = x;
		prop.y = y;
		prop.width = width;
		prop.height = height;
	}
	else {
		// Text was requested, so the matrix also applies gPX/gPY and fonts shrink with the layout.
		// PropRectText then divides the returned rectangle back so it is not scaled twice.
		if (setGUIMatrixTXT && !guiMatrixTXTState) {
			float native_ratio_x = Screen.width * gPX / native_width;
			float native_ratio_y = Screen.height * gPY / native_height;
			GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (native_ratio_x, native_ratio_y, 1));
		    guiMatrixTXTState=true;
		}
		else if (!setGUIMatrixTXT && guiMatrixTXTState) {
			float native_ratio_x = Screen.width / native_width;
			float native_ratio_y =Screen.height / native_height;
			GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (native_ratio_x, native_ratio_y, 1));		        
		    guiMatrixTXTState=false;        
		}
        origo_x = native_width/2;
        origo_y = native_height/2;
	    prop.x = Mathf.RoundToInt(origo_x-(origo_x-x)*gPX);
	    prop.y = Mathf.RoundToInt(origo_y-(origo_y-y)*gPY);
	    prop.width = Mathf.RoundToInt(width*gPX);
	    prop.height = Mathf.RoundToInt(height*gPY);
	}
    return prop;
}

/// <summary>
/// Rectangle for text, drawn under the shrinking matrix. x, y and width are divided by gPX/gPY so
/// the matrix applies the scaling only once. Height is not divided.
/// </summary>
public virtual Rect PropRectText (float x, float y, float width, float height)
{
	Rect prop = new Rect(); 
    if (!gPropDisplay) {
		prop.x = x;
		prop.y = y;
		prop.width = width;
		prop.height = height;
	}
	else {
    	// The request is cleared right away, so the next plain PropRect call restores the normal
    	// matrix.
    	setGUIMatrixTXT = true;
    	prop = PropRect(x, y, width, height);
    	setGUIMatrixTXT = false;
    	prop.width = prop.width / gPX;
    	prop.x = prop.x / gPX;
    	prop.y = prop.y / gPY;
	}
    return prop;
}
public virtual Rect PropRectTextField (float x, float y, float width, float height)
{
    // Height is divided by gPY in advance, which cancels PropRect's scaling of height, because
    // PropRectText leaves height scaled.
    if (gPropDisplay) {
    	height = height / gPY;
    }
    return PropRectText(x, y, width, height);
}

//-----------------------------Main--------------------------------------
public virtual void Update()
{
	// gGameTime is a float millisecond total. gElapsedTime is this frame's milliseconds rounded to
	// an integer, and every game timer advances by it.
	gGameTime = gGameTime + Time.deltaTime*1000;
	gElapsedTime = (int)Mathf.Round(Time.deltaTime*1000);
    // On a resolution or orientation change, the scale factors and touch rectangles are rebuilt
    // before anything reads them this frame.
    if (gScreenWidth != Screen.width || gScreenHeight != Screen.height) {
        CalculateGraphicsConstants();
        BuildTouchAreas();
	}
    // The literal case labels mirror the GS_ constants.
    switch (gGameState)
    {
    	case 1: // GS_GAME_STARTING
    		// Requests a world score fetch unless one is already running. The main menu shows
    		// "Loading..." until it completes.
    		if (!loadWorldHiscoresRunning)
    			reloadWorldHiscores = true;
    		BuildMainMenu();
    	break;
    	case 2: // GS_RESTART_MAIN_MENU
    		BuildMainMenu();
    	break;
    	case 3: // GS_MAIN_MENU
    		// Restarts the menu music whenever it has stopped.
    		if (!gSoundCamera.isPlaying)
				gSoundCamera.Play();
            HandleMainMenu();
		break;
		// The help screens are driven entirely from OnGUI.
		case 11: // GS_HELP_SCREEN1
		case 12: // GS_HELP_SCREEN2
    	break;
    	case 20: // GS_RUN_TUTORIAL
	    	RunGame();
    	    // Same end check as a normal game. While the tutorial continues, the OK button at the
    	    // last caption is polled instead.
    	    if (gEndGame)
    	    {
    	        gGameState = GS_GAME_OVER;
    	        PlaySound(SND_GAMEOVER);
    	    }
    	    else
            	HandleTutorialButtons();
    	break;
    	case 9: // GS_SELECT_SKIN
    		SkinSelector();
    	break;
    	case 4: // GS_START_PLAY
    	    // Menu music stops as play begins.
    	    gSoundCamera.Stop();
    		StartGame();
    	break;
    	case 5: // GS_RUN_GAME
    	    RunGame();
    	    if (gEndGame)
    	    {
    	        gGameState = GS_GAME_OVER;
    	        PlaySound(SND_GAMEOVER);
    	    }
    	break;
    	
    	case 8: // GS_HIGH_SCORE_START
    	    // A score that qualifies for the local or world table leads to name entry with the
    	    // placeholder "your name"; otherwise the game returns to the menu.
    	    if (hiscore_manager.CheckLocalHiscore(gScore) || hiscore_manager.CheckWorldHiscore(gScore))
    	    {
                gPressedButton = 0;
    	        gHiscoreName = "your name";
    	        PlaySound(SND_NEW_HISCORE);
    	        gGameState = GS_ENTER_HISCORE;
    	    }
    	    else
	    	    gGameState = GS_GAME_STARTING;
		break;

    	case 10: // GS_ENTER_HISCORE
    	
    	    // OK in DrawEnterHiscore writes 10 * 10 = 100.
    	    if (gPressedButton == (10 * gGameState)) {
    	        gPressedButton = 0;
    	        // If the placeholder was left untouched, an empty name is saved.
    	        if (gHiscoreName == "your name")
    	            gHiscoreName = String.Empty;
    	        hiscore_manager.SetHScore_locally(gScore, gHiscoreName);
	    	    // The score is posted only if it qualifies for the world table.
	    	    // wwwPostScoreComplete is cleared first so the reload below waits for the post to
	    	    // finish.
	    	    if (hiscore_manager.CheckWorldHiscore(gScore)) {
	    	    	hiscore_manager.wwwPostScoreComplete = false;
		    	    StartCoroutine(hiscore_manager.PostScore(gHiscoreName, gScore, 1));
		    	    }
    	        // Returning to GS_GAME_STARTING requests a fresh world list.
    	        gGameState = GS_GAME_STARTING;
    	        }
    	
    	break;
    
   	
    }

	// A fetch starts only when no post is pending, so a score just posted shows up in the list.
	if (reloadWorldHiscores && hiscore_manager.wwwPostScoreComplete) {
		reloadWorldHiscores = false;
		loadWorldHiscoresRunning = true;
		hiscore_manager.wwwGetScoreComplete = false;
		StartCoroutine(hiscore_manager.GetScores());
		}
	// The running flag drops once hiscore_manager reports the fetch done, which allows the next
	// reload request.
	if (loadWorldHiscoresRunning && hiscore_manager.wwwGetScoreComplete)
		loadWorldHiscoresRunning = false;

	// Flakes move in every state; the menus and the playfield draw them.
	MoveSnowflakes();    
    
	// Reset so that the next OnGUI call counts as call 1 and advances the frame-timed animations.
	gNumGUICall = 0;
	WriteDebugInfo();
}


/// <summary>
/// Empties every cell and clears its reservation. Object counters stay as they were until
/// InitObject sets them.
/// </summary>
public virtual void InitTable()
{
	int i;
	int j;
	for (i = 0; i < numCols; i++)
	    for (j = 0; j < numRows; j++)
		{
			table[i + numCols * j].fieldstate = NOOBJECT;
			table[i + numCols * j].movein = false;
			table[i + numCols * j].@object.objtype = NOTHING;
		}
}

//----------------------------Main menu------------------------------	

public virtual void BuildMainMenu()
{
    // Clears the button flags from the last visit, because HandleMainMenu acts on them for as long
    // as they stay set.
    startPressed = false;
    helpPressed = false;
    gGameState = GS_MAIN_MENU;
}
 
public virtual void HandleMainMenu()
{
    // Start opens the skin selector with the saved skin preselected. startPressed stays set until
    // BuildMainMenu runs again.
    if (startPressed)
    {
        gPressedButton = 0;
		gSelectedSkin = gSelBack;

        gPressedButton = 0;
        gPutPossible = false;
        gGameState = GS_SELECT_SKIN;
    }
    // Help also resets the demo on help screen 1 to its first step.
    if (helpPressed)
    {
        gGameState = GS_HELP_SCREEN1;
		DHCstep = 1;
		DHCstepCount = -150;
	}
}
 

//-----------------------------Tutorial--------------------------------

public virtual void HandleTutorialButtons()
{
    // The tutorial's OK writes 10 * 20 = 200. OnGUI shows that button only when tTextNum reaches
    // 21.
    if (gPressedButton != (10 * gGameState))
        return;
    
    gPressedButton = 0;
    gGameState = GS_GAME_STARTING; //Menu
}

//--------------------------Skinselector-------------------------------
//Chooses color skin

public virtual void SkinSelector()
{
    // 91 means Back and returns to the menu. 90 means OK: the skin is stored if it changed, and
    // play starts.
    if (gPressedButton == (10 * GS_SELECT_SKIN + 1))
    {
        gPressedButton = 0;
        BuildMainMenu();
    }
    else if (gPressedButton == 10 * GS_SELECT_SKIN)
    {
        gPressedButton = 0;
        gPutPossible = false;
		if (gSelectedSkin != gSelBack) {
			gSelBack = gSelectedSkin;
			PlayerPrefs.SetInt ("SelBack", gSelBack);
		}
        gGameState = GS_START_PLAY;
    }
}

//--------------------------Startup-------------------------------

public virtual void StartGame()
{
    // GSBnumGeneratedRows is reset so GenerateStartBalls places the opening rows on the first
    // RunGame.
    StartPlay(false);
    gEndGame = false;
    GSBnumGeneratedRows = 0;
    gGameState = GS_RUN_GAME;
}

public virtual void StartTutorial()
{
    StartPlay(false);
    gEndGame = false;
    // Index 12 picks the tutorial's label color from levelColor.
    gSelectedSkin = 12;    //special skin of texts
    // Set right away so TutorialEngine starts. GenerateBall stays idle because the state is not
    // GS_RUN_GAME.
    gPutPossible = true;
    gTutStep = 1;
    gPressedButton = 0;
    gGameState = GS_RUN_TUTORIAL;
}

/// <summary>
/// Resets the pit, generator and modes for a new run. onlyClear keeps the score, which tutorial
/// step 60 uses to empty the pit mid-tutorial.
/// </summary>
public virtual void StartPlay(bool onlyClear)
{
    InitTable();
    GenerateBall(ACTION_INIT);

    gSlipMode = false;
    gDiagonalMode = false;
    gDropAllMode = false;
    gBonusMode = 0;
    gPunishtype = 0;
    gGameTime = 0;
    if (!onlyClear)
	    gScore = 0;
	// Only the active flags are cleared. A new punishment resets its counter in GeneratePunish.
	for (int i = 0; i < PUNISHNUMBERS; i++)
	    punishExists[i] = false;

}

//----------------------------Playfield-------------------------

public virtual void RunGame()
{
    // Order each frame: opening rows and tutorial placements, explosions among standing balls,
    // punishment timers, random generation, starting and finishing moves, countdown of move and
    // logic timers, then animation. MoveEngine finishes a move only after MoveStateEngine has
    // brought its counter to 0 in an earlier frame.
    GenerateStartBalls();
    TutorialEngine();
    ExplodeEngine();
    ExecutePunish();
    GenerateBall(ACTION_WORK);
    MoveEngine();
    MoveStateEngine();
    LogicStateEngine();
    AnimationEngine();
}

 

 //--------------------------------------------Menu snowflakes ------------------------------------------------------

public virtual void InitMenuBalls ()
{
	// x = -1 marks a free slot.
	for (int i = 0; i < numMenuBalls; i++)
		menuBalls[i].x = -1;
}

public virtual void MoveSnowflakes ()
{
	// Bottom limit in tenths: 10 * (1920 + 127 + 10) = 20570. A flake is drawn at y / 10 - 137, so
	// its slot is freed once its drawn position passes 1920, the bottom of the layout.
	float bottom = (10*(native_height + ballHeight + 10));
	GenerateSnowflakes ();
	for (int i = 0; i < numMenuBalls; i++)
	{
		if(menuBalls[i].x == -1)
					continue;
					
		// Speed runs from 0.5 to 4 tenths per millisecond, that is 0.05 to 0.4 native units per
		// millisecond.
		menuBalls[i].y = menuBalls[i].y + (menuBalls[i].height * gElapsedTime);
	    // Sway is sin(seconds + slot index) * 100. The index offsets the phase so flakes do not
	    // sway in unison.
	    menuBalls[i].width = Mathf.Sin (gGameTime / 1000 + i) * dAmp;
        if(menuBalls[i].y > bottom)
		    menuBalls[i].x = -1;
	}
}

public virtual void GenerateSnowflakes ()
{
	int type;
	
	// Subtracting 1000 instead of zeroing keeps the leftover time, so flakes average one per
	// second. At most one flake is added per call.
	GMBgenTime = GMBgenTime + gElapsedTime;
	if (GMBgenTime < 1000)
	    return;
	
	GMBgenTime = GMBgenTime - 1000;
	
	for (int i = 0; i < numMenuBalls; i++)
	{
		if (menuBalls[i].x == -1)
		{
			// x lies between dAmp and native_width - ballWidth - dAmp, that is 100 to 859, so a
			// sway of ±100 keeps the flake between 0 and 959.
			menuBalls[i].x = dAmp + UnityEngine.Random.value * (native_width - ballWidth - 2 * dAmp);
		    menuBalls[i].y = 0;
			menuBalls[i].height = UnityEngine.Random.Range (0.5f, 4);
	        // Floor of a value from 0 up to just below 7 gives 0 to 6; adding PBALL gives 2 to 8.
	        type = Mathf.FloorToInt(UnityEngine.Random.Range(0f, GBballtypes - 0.0001f));
	        type = type + PBALL;
	        if (type == PUNISHBOMB)
	            type = ZBALL;
			menuBalls[i].width = type;
		    // Only the first free slot is filled.
		    break;
		}
	}
}

//------------------------------Check Game End-----------------------------------------------------
 
public virtual bool CheckGameEnd()
{
    // The game ends only when every top-row cell is occupied or reserved. A single free,
    // unreserved top cell keeps it going, and GenerateBall relies on that cell existing.
    for (int i = 0; i < numCols; i++)
    	 if (table[i + numCols * (numRows - 1)].fieldstate == NOOBJECT
    	      && table[i + numCols * (numRows - 1)].movein == false)
	    		return false;
    return true;
}
 

//-------------------------------Tutorial-----------------------------------

public virtual void TutorialEngine()
{

    // Runs only during the tutorial.
    if (gGameState != GS_RUN_TUTORIAL)
        return;
    // While input and placement are off, the caption index is set to -1.
    if (!gPutPossible)
    {
        tTextNum = -1;
        return;
    }

    // TEtimer keeps accumulating across steps that do not reset it. Steps 35 to 39 therefore wait
    // for 3000, 5500, 8000, 10500 and 13000 ms after the reset in step 34.
    TEtimer = TEtimer + gElapsedTime;
    
    // Scripted lesson. Each step waits for a time or a board condition, then places balls with
    // PutBall, restricts input with SetPossibleInput and advances the caption. "if (!CheckBallPos)
    // break" waits for a ball to arrive; "if (CheckBallPos) break" waits for the player to move it
    // away. Across all steps tTextNum rises from 0 to 21.
    switch (gTutStep)
    {
    // Drops balls into columns 4, 5 and 6 at 1200 ms intervals, then another ZBALL on top of
    // column 6.
    case 1:  
        tTextNum = 0;
        TEtimer = 0;
        PutBall(4, ZBALL);
        SetPossibleInput(-1, -1);
        gTutStep = 2;
    break;
    case 2:  
        if (TEtimer < 1200)
            break;
        PutBall(5, ZBALL);
        gTutStep = 3;
        TEtimer = 0;
    break;
    case 3:  
        if (TEtimer < 1200)
            break;
        PutBall(6, PBALL);
        gTutStep = 4;
        TEtimer = 0;
    break;
    case 4:  
        if (TEtimer < 1200)
            break;
        PutBall(6, ZBALL);
        gTutStep = 5;
        TEtimer = 0;
    break;
    case 5:  
        // Once that ZBALL lands in column 6, row 1, only the right arrow of row 1 is enabled.
        if (!CheckBallPos(6, 1, ZBALL))
            break;
        tTextNum++;
        SetPossibleInput(numCols, 1);
        gTutStep++;
    break;
    case 6:  
        if (CheckBallPos(6, 1, ZBALL)) 
            break;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 7:  
        if (!CheckBallPos(5, 1, ZBALL)) 
            break;
        tTextNum++;
        SetPossibleInput(6, -1);
        gTutStep++;
    break;
    case 8:  
        if (CheckBallPos(6, 0, PBALL)) 
            break;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 9:  
        if (!CheckBallPos(6, 0, PBALL)) 
            break;
        tTextNum++;
        SetPossibleInput(0, 0);
        gTutStep++;
    break;
    case 10:  
        if (CheckBallPos(6, 0, PBALL)) 
            break;
        tTextNum++;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 11:  
        if (!CheckBallPos(7, 0, PBALL)) 
            break;
        SetPossibleInput(numCols, 1);
        gTutStep++;
    break;
    case 12:  
        if (!CheckBallPos(4, 0, ZBALL)) 
            break;
        SetPossibleInput(-1, -1);
        PutBall(7, KBALL);
        PutBall(4, SBALL);
        PutBall(1, ZBALL);
        gTutStep++;
    break;
    case 13:  
        if (!CheckBallPos(7, 1, KBALL)) 
            break;
        SetPossibleInput(7, -1);
        tTextNum++;
        gTutStep++;
    break;
    case 14:  
        if (CheckBallPos(7, 0, PBALL)) 
            break;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 15:  
        if (!CheckBallPos(7, 1, PBALL)) 
            break;
        gTutStep++;
    break;
    case 16:  
        if (!CheckBallPos(4, 1, SBALL)) 
            break;
        SetPossibleInput(numCols, 1);
        tTextNum++;
        gTutStep++;
    break;
    case 17:  
        if (!CheckBallPos(3, 0, SBALL)) 
            break;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 18:  
        if (!CheckBallPos(1, 0, ZBALL)) 
            break;
        SetPossibleInput(0, 1);
        tTextNum++;
        gTutStep++;
    break;
    case 19:  
        if (!CheckBallPos(2, 0, FBALL)) 
            break;
        SetPossibleInput(-1, -1);
        PutBall(1, FBALL);
        gTutStep++;
    break;
    case 20:  
        if (!CheckBallPos(1, 1, FBALL)) 
            break;
        SetPossibleInput(1, -1);
        tTextNum++;
        gTutStep++;
    break;
    case 21:  
        if (CheckBallPos(1, 0, ZBALL)) 
            break;
        SetPossibleInput(-1, -1);
        tTextNum++;
        TEtimer = 0;
        gTutStep++;
    break;
    case 22:  
        if (TEtimer < 1500)
            break;
        PutBall(1, FBALL);
        PutBall(2, FBALL);
        PutBall(3, FBALL);
        PutBall(4, FBALL);
        PutBall(5, FBALL);
        PutBall(6, FBALL);
        TEtimer = 0;
        gTutStep++;
    break;
    case 23:  
        if (TEtimer < 1200)
            break;
        PutBall(7, FBALL);
        gTutStep++;
    break;
    case 24:  
        if (!CheckBallPos(1, 0, ZBALL)) 
            break;
        SetPossibleInput(1, -1);
        gTutStep++;
    break;
    case 25:  
        if (CheckBallPos(1, 0, ZBALL)) 
            break;
        SetPossibleInput(-1, -1);
        TEtimer = 0;
        tTextNum++;
        gTutStep++;
    break;
    case 26:  
        if (TEtimer < 1200)
            break;
        PutBall(1, ZBALL);
        TEtimer = 0;
        gTutStep++;
    break;
    case 27:  
        if (TEtimer < 1500)
            break;
        PutBall(1, SBALL);
        gTutStep++;
    break;
    case 28:  
        if (TEtimer < 3000)
            break;
        PutBall(1, ZBALL);
        gTutStep++;
    break;
    case 29:  
        if (!CheckBallPos(1, 3, ZBALL)) 
            break;
        SetPossibleInput(0, 2);
        tTextNum++;
        gTutStep++;
    break;
    case 30:  
        if (CheckBallPos(1, 3, ZBALL)) 
            break;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 31:  
        if (!CheckBallPos(2, 0, SBALL)) 
            break;
        PutBall(3, PUNISHBALL);
        PutBall(4, PUNISHBALL);
        tTextNum++;
        TEtimer = 0;
        gTutStep++;
    break;
    case 32:  
        if (TEtimer < 1500)
            break;
        PutBall(2, PUNISHBALL);
        gTutStep++;
    break;
    case 33:  
        if (!CheckBallPos(2, 1, PUNISHBALL)) 
            break;
        SetPossibleInput(2, -1);
        tTextNum++;
        gTutStep++;
    break;
    case 34:  
        if (CheckBallPos(2, 1, PUNISHBALL)) 
            break;
        SetPossibleInput(-1, -1);
        tTextNum++;
        TEtimer = 0;
        gTutStep++;
    break;
    case 35:  
        if (TEtimer < 3000)
            break;
        PutBall(1, SBALL);
        PutBall(2, KBALL);
        PutBall(3, ZBALL);
        PutBall(4, PBALL);
        PutBall(7, SBALL);
        gTutStep++;
    break;
    case 36:  
        if (TEtimer < 5500)
            break;
        PutBall(1, PBALL);
        PutBall(2, FBALL);
        PutBall(3, KBALL);
        PutBall(4, PUNISHBALL);
        PutBall(6, PBALL);
        PutBall(7, SBALL);
        gTutStep++;
    break;
    case 37:  
        if (TEtimer < 8000)
            break;
        PutBall(1, PUNISHBALL);
        PutBall(2, PBALL);
        PutBall(3, KBALL);
        PutBall(4, ZBALL);
        PutBall(5, FBALL);
        PutBall(6, SBALL);
        PutBall(7, FBALL);
        gTutStep++;
    break;
    case 38:  
        if (TEtimer < 10500)
            break;
        PutBall(2, SBALL);
        PutBall(3, FBALL);
        PutBall(4, ZBALL);
        PutBall(5, PBALL);
        PutBall(6, ZBALL);
        PutBall(7, KBALL);
        gTutStep++;
    break;
    case 39:  
        if (TEtimer < 13000)
            break;
        PutBall(4, KBALL);
        PutBall(6, PBALL);
        PutBall(7, SBALL);
        gTutStep++;
    break;
    case 40:  
        if (!CheckBallPos(4, 4, KBALL)) 
            break;
        SetPossibleInput(4, -1);
        tTextNum++;
        gTutStep++;
    break;
    case 41:  
        if (CheckBallPos(4, 4, KBALL)) 
            break;
        SetPossibleInput(-1, -1);
        gTutStep++;
    break;
    case 42:  
        if (!CheckBallPos(4, 3, SBALL)) 
            break;
        // Waits for both the KBALL to settle and 15000 ms since step 34.
        if (TEtimer < 15000)
            break;
        PutBall(5, PBALL);
        PutBall(6, FBALL);
        PutBall(7, ZBALL);
        TEtimer = 0;
        gTutStep++;
    break;
    case 43:  
        if (TEtimer < 2500)
            break;
        PutBall(3, PUNISHBALL);
        PutBall(6, PBALL);
        PutBall(7, FBALL);
        gTutStep++;
    break;
    case 44:  
        if (TEtimer < 5000)
            break;
        PutBall(7, FBALL);
        gTutStep++;
    break;
    case 45:  
        if (!CheckBallPos(7, 7, FBALL)) 
            break;
        SetPossibleInput(numCols, 4);
        tTextNum++;
        gTutStep++;
    break;
    case 46:  
        if (!CheckBallPos(7, 4, PBALL)) 
            break;
        gTutStep++;
    break;
    case 47:  
        if (CheckBallPos(7, 4, PBALL)) 
            break;
        SetPossibleInput(-1, -1);
        tTextNum++;
        PutBall(3, PUNISHBALL);
        gTutStep++;
    break;
    case 48:  
        if (!CheckBallPos(3, 3, PUNISHBALL)) 
            break;
        SetPossibleInput(1, -1);
        tTextNum++;
        gTutStep++;
    break;
    case 49:  
        if (CheckBallPos(1, 2, SBALL)) 
            break;
        SetPossibleInput(numCols, 0);
        gTutStep++;
    break;
    case 50:  
        if (!CheckBallPos(2, 0, PUNISHBALL)) 
            break;
        gTutStep++;
    break;
    case 51:  
        if (CheckBallPos(2, 0, PUNISHBALL)) 
            break;
        SetPossibleInput(3, -1);
        gTutStep++;
    break;
    case 52:  
        if (!CheckBallPos(3, 2, PUNISHBALL)) 
            break;
        gTutStep++;
    break;
    case 53:  
        if (CheckBallPos(3, 2, PUNISHBALL)) 
            break;
        SetPossibleInput(numCols, 1);
        gTutStep++;
    break;
    case 54:  
        if (!CheckBallPos(2, 1, PUNISHBALL)) 
            break;
        gTutStep++;
    break;
    case 55:  
        if (CheckBallPos(2, 1, PUNISHBALL)) 
            break;
        SetPossibleInput(-1, -1);
        tTextNum++;
        PutBall(1, FBALL);
        TEtimer = 0;
        gTutStep++;
    break;
    case 56:  
        if (TEtimer < 2000)
            break;
        PutBall(1, FBALL);
        gTutStep++;
    break;
    case 57:  
        if (TEtimer < 4000)
            break;
        PutBall(1, FBALL);
        gTutStep++;
    break;
    case 58:  
        if (TEtimer < 6000)
            break;
        PutBall(1, FBALL);
        gTutStep++;
    break;
    case 59:  
        if (TEtimer < 8000)
            break;
        PutBall(1, FBALL);
        TEtimer = 0;
        gTutStep++;
    break;
    case 60:
        if (TEtimer < 7000)
            break;
        // Empties the pit but keeps the score, then sets up the five-punishment demonstration.
        StartPlay(true);
        PutBall(2, PUNISHBALL);
        PutBall(3, PUNISHBALL);
        PutBall(5, PUNISHBALL);
        PutBall(6, PUNISHBALL);
        tTextNum++;
        TEtimer = 0;
        gTutStep++;
    break;
    case 61:
        if (TEtimer < 2000)
            break;
        PutBall(3, PUNISHBALL);
        gTutStep++;
    break;
    case 62:  
        if (!CheckBallPos(3, 1, PUNISHBALL)) 
            break;
        SetPossibleInput(0, 1);
        gTutStep++;
    break;
    case 63:  
        if (CheckBallPos(3, 1, PUNISHBALL)) 
            break;
        // Caption 21 is reached and no step follows. The script stops here, and
        // HandleTutorialButtons waits for OK.
        SetPossibleInput(-1, -1);
        tTextNum++;
        gTutStep++;
    break;
    }                           //switch

} 
 
 
 //--------------------------------Generator------------------------------------
 
 public virtual void GenerateStartBalls()
 {
     // Opening rows belong to normal play only.
     if (gGameState != GS_RUN_GAME)
         return;
         
     // The first row is placed immediately and the second after 2000 ms. PutBall skips any top
     // cell that is still occupied.
     if (GSBnumGeneratedRows == 0)
     {
          PutBall(1, ZBALL);
          PutBall(2, KBALL);
          PutBall(3, ZBALL);
          PutBall(4, SBALL);
          PutBall(5, ZBALL);
          PutBall(6, KBALL);
          PutBall(7, ZBALL);
          PlaySound(SND_UHH);
          GSBnumGeneratedRows++;
     }
     if (GSBnumGeneratedRows == 1 && gGameTime > 2000)
     {
          PutBall(1, KBALL);
          PutBall(2, ZBALL);
          PutBall(3, KBALL);
          PutBall(4, PBALL);
          PutBall(5, KBALL);
          PutBall(6, ZBALL);
          PutBall(7, KBALL);
          PlaySound(SND_UHH);
          GSBnumGeneratedRows++;
     }
     
     // After both rows, random generation is switched on.
     if(GSBnumGeneratedRows == 2)
     {
     gPutPossible = true;
     GSBnumGeneratedRows++;
     }
         
 }
 
 /// <summary>
 /// Places a ball in the top row of a 1-based column. Nothing happens if that cell is not empty.
 /// movein is not checked.
 /// </summary>
 public virtual void PutBall(int x, int type)
 {
     int y;
     x--;
     y = numRows - 1;
     if (table[x + numCols * y].fieldstate != NOOBJECT)
        return;
     table[x + numCols * y].fieldstate = OBJSTAY;
     InitObject(x + numCols * y, type, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
 }
 
 /// <summary>
 /// (x, -1) enables column button x. (0, y) enables the left arrow of row y, and (numCols, y) the
 /// right arrow of row y. Any other pair, such as (-1, -1), leaves every range at -1, so nothing is
 /// allowed.
 /// </summary>
 public virtual void SetPossibleInput(int x, int y)
 {
    gly1 = gly2 = gry1 = gry2 = gdx1 = gdx2 = -1;
    if (y == -1)
        gdx1 = gdx2 = x;
    else if (x == 0)
        gly1 = gly2 = y;
    else if (x == numCols)
        gry1 = gry2 = y;
 }

/// <summary>
/// x is a 1-based column and y a 0-based row counted from the bottom. The result is true only for a
/// standing ball of that type, so a ball still moving does not count.
/// </summary>
public virtual bool CheckBallPos(int x, int y, int type)
{
    x--;
    return (table[x + numCols * y].fieldstate == OBJSTAY && table[x + numCols * y].@object.objtype == type);
}
 
 //--------------------------------Graphics------------------------------------
 
public virtual void DrawGraphics()
{
    if (gGameState == GS_RUN_GAME)
    {
    }
}

 /// <summary>
 /// Draws standing and leaving cells. A moving ball is drawn from its source cell with an offset;
 /// empty cells draw nothing even when reserved.
 /// </summary>
 public virtual void DrawTable()
{
    for (int x = 0; x < numCols; x++)
        for (int y = 0; y < numRows; y++)
            switch (table[x + numCols * y].fieldstate)
            {
                case 1: //OBJSTAY
                case 2: //MOVEOUT
                    DrawObject(x, y);
                break;
                default:
                break;
            }
} 
 
 
 //--------------------------------Ball generator-------------------------------
 
 public virtual bool GenerateBall(int action)
 {
     int x, y, type;
     float angleZ, gentime;
     // ACTION_INIT only resets the timer.
     if (action == ACTION_INIT)    //INIT
     {
         GBlastTime = 0;
         return true;
     }
     // When generation is off, the method stops before the timer advances. During drop-all the
     // timer still runs, so a ball can be due as soon as drop-all ends.
     if (!gPutPossible)
         return true;
     GBlastTime = GBlastTime + gElapsedTime;
     if (gDropAllMode == true)
         return true;
     // Interval = 2400 - min(gGameTime / 800, 2200) ms. It is 2400 ms at the start, 2300 ms after
     // 80 s, and bottoms out at 200 ms after 1,760,000 ms.
     gentime = gGameTime/800;
     if (gentime > 2200)
         gentime = 2200;
     if (GBlastTime < (2400 - gentime))
         return true;
     // No random balls once the game has ended or outside normal play.
     if (gEndGame || gGameState != GS_RUN_GAME)
         return false;
     // The end of the game is checked only when a ball is due.
     if (CheckGameEnd())
     {
        gEndGame = true;
        return false;
     }
     // Tries random columns until one is free. This terminates because CheckGameEnd has just
     // confirmed at least one free, unreserved top cell.
     for (;;)
     {
         y = numRows - 1;

         x = Mathf.FloorToInt(UnityEngine.Random.Range(0,numCols - 0.0001f));

         if (table[x + numCols * y].fieldstate == NOOBJECT &&
             table[x + numCols * y].movein != true)
             break;
     }

     GBlastTime = 0;
     table[x + numCols * y].fieldstate = OBJSTAY;

     //Random type of ball
       type = Mathf.FloorToInt(UnityEngine.Random.Range(0,GBballtypes - 0.0001f));
       // PUNISHBOMB cannot be generated, so ZBALL covers 2 of the 7 outcomes.
       type = type + PBALL;
     if (type == PUNISHBOMB)       //no bomb randomly
         type = ZBALL;
         
     // Angle of ball
     if (UnityEngine.Random.value <= 0.5f)
         angleZ = 0;
     else
         angleZ = 180;
     
     // The starting angle is 0 or 180 at random, both values InitObject keeps, so a new ball
     // starts upright or upside down.
     InitObject(x + numCols * y, type, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, angleZ);
     
     // Counts randomly generated balls.
     generated++;

     return true;
 }
 
 
/// <summary>
/// Rewrites a cell's object in place. Angles are snapped and COUNT_INIT counters replaced by
/// per-type defaults.
/// </summary>
public virtual void InitObject(int objIndex, int objtype, int logstate, int movstate, int logstatecount, int movstatecount, float angleX, float angleZ)
{
    table[objIndex].@object.objtype = objtype;
    table[objIndex].@object.logstate = logstate;
    table[objIndex].@object.movstate = movstate;
    // Angles snap to 0, 180 or -180, so a ball comes to rest in a sprite orientation. For example,
    // 200 becomes 180, -100 becomes -180, 300 becomes 0, and 90 becomes 0.
    if (angleX > 90 && angleX < 270)
        table[objIndex].@object.angleX = 180;
    else if (angleX < -90 && angleX > -270)
        table[objIndex].@object.angleX = -180;
    else
        table[objIndex].@object.angleX = 0;

    if (angleZ > 90 && angleZ < 270)
        table[objIndex].@object.angleZ = 180;
    else if (angleZ < -90 && angleZ > -270)
        table[objIndex].@object.angleZ = -180;
    else
        table[objIndex].@object.angleZ = 0;


    // COUNT_INIT picks each type's default. An explosion lives 1000 ms before LogicStateEngine
    // removes it, a bomb's fuse is 10000 ms, other objects get BLOGSTATELENGTH, and every move
    // lasts 500 ms.
    switch (objtype)
    {
        case 10: //EXPLODE
            if (logstatecount == COUNT_INIT)
                table[objIndex].@object.logstatecount = ELOGSTATELENGTH;
            else
                table[objIndex].@object.logstatecount = logstatecount;
            if (movstatecount == COUNT_INIT)
                table[objIndex].@object.movstatecount = MOVSTATELENGTH;
            else
                table[objIndex].@object.movstatecount = movstatecount;
            // Animation restarts at frame 0 on every initialization.
            table[objIndex].@object.animstate = 0;
            table[objIndex].@object.animstatecount = ANIMCOUNT;
        break;
        case 7: //PUNISHBOMB
            if (logstatecount == COUNT_INIT)
                table[objIndex].@object.logstatecount = PBOMBSTATELENGTH;
            else
                table[objIndex].@object.logstatecount = logstatecount;
            if (movstatecount == COUNT_INIT)
                table[objIndex].@object.movstatecount = MOVSTATELENGTH;
            else
                table[objIndex].@object.movstatecount = movstatecount;
            table[objIndex].@object.animstate = 0;
            table[objIndex].@object.animstatecount = ANIMCOUNT;
        break;

        default:
            if (logstatecount == COUNT_INIT)
                table[objIndex].@object.logstatecount = BLOGSTATELENGTH;
            else
                table[objIndex].@object.logstatecount = logstatecount;
            if (movstatecount == COUNT_INIT)
                table[objIndex].@object.movstatecount = MOVSTATELENGTH;
            else
                table[objIndex].@object.movstatecount = movstatecount;
            table[objIndex].@object.animstate = 0;
            table[objIndex].@object.animstatecount = ANIMCOUNT;
        break;
    }
}


//---------------------------Explode---------------------------------


public virtual void ExplodeEngine()
{
    int n;
    bool again = true;
    
    // Repeats full scans until nothing converts, because conversions create new types. For
    // example, three ZBALLs turning into KBALLs may complete a run of four KBALLs. A scan stops at
    // the first cell that converted anything and starts over.
    while (again == true)
    {
        n = 0;
        again = false;
        for (int x = 0; x < numCols && again==false; x++)
            for (int y = 0; y < numRows && again==false; y++)
            {
                // Only standing balls start runs. Explosions are excluded, and moving balls are
                // skipped because their cells are in the MOVEOUT state.
                if (table[x + numCols * y].fieldstate == OBJSTAY
                    && table[x + numCols * y].@object.objtype != EXPLODE)
                        n = TryExplode(x, y);
                if (n != 0) 
                {
                    // Adds the number of converted runs times (1 + gGameTime / 10000). For
                    // example, two runs at 25 s give 2 * 3.5 = 7.
                    gScore = (int)(gScore + n * (1 + gGameTime / 10000));
                    again = true;
                }
            }
    }      
}

/// <summary>
/// Checks every run starting at (x, y), with each length counting the start cell. Each qualifying
/// run is converted to the type CheckLength returns, and the number of converted runs is returned.
/// </summary>
public virtual int TryExplode(int x, int y)   //return: number of exploded lines
{
    int type;
    int xx;
    int yy;
    int length;
    int exploded = 0;
    

    // The start cell's type stays fixed for all directions, even after the start cell itself
    // converts. That keeps the start cell the crossing point of two runs.
    type = table[x + numCols * y].@object.objtype;

    //ddiagonal 45 degree
    xx = x + 1;
    // Walks up and to the right until a cell is not a standing ball of the same type; xx - x is
    // then the run length.
    yy = y + 1;
    for(; xx < numCols && yy < numRows && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; xx++, yy++);

    // CheckLength returns the new type or -1, and may trigger punishment effects when the balls
    // are punishment balls.
    length = CheckLength(type, xx - x);

    if (length > 0)
    {
        exploded++;
        // An FBALL run of numCols (7) or more, the longest diagonal possible, triggers EightBlack
        // before the run converts.
        if (((xx - x) >= numCols) && (type == FBALL))
            EightBlack();
        //black
        xx--;
        // Steps back to the last matching cell, then converts each cell back to and including the
        // start.
        yy--;
        for (; xx != x - 1; xx--, yy--)
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    // Same check down and to the right.
    xx = x + 1;
    yy = y - 1;
    for(; xx < numCols && yy >= 0 && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; xx++, yy--);

    length = CheckLength(type, xx - x);
    if (length > 0)
    {
        exploded++;
        if (((xx - x) >= numCols) && (type == FBALL))
            EightBlack();

        xx--;
        yy++;
        for (; xx != x - 1; xx--, yy++)
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    // Same check up and to the left.
    xx = x - 1;
    yy = y + 1;
    for(; xx >= 0 && yy < numRows && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; xx--, yy++);
    
    length = CheckLength(type, x - xx);
    if (length > 0)
    {
        exploded++;
        if (((x - xx) >= numCols) && (type == FBALL))
            EightBlack();

        xx++;
        yy--;
        for (; xx != x + 1; xx++, yy--)
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    // Same check down and to the left.
    xx = x - 1;
    yy = y - 1;
    for(; xx >= 0 && yy >= 0 && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; xx--, yy--) ;
    
    length = CheckLength(type, x - xx);
    if (length > 0)
    {
        exploded++;
        if (((x - xx) >= numCols) && (type == FBALL))
            EightBlack();

        xx++;
        yy++;
        for (; xx != x + 1; xx++, yy++) 
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }


    //ddiagonal 90 degree
    if (gDiagonalMode)
        return exploded;

    // Straight runs, checked only outside diagonal mode: down, right, up, then left.
    xx = x;
    yy = y;
    for(; yy >= 0 && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; yy--) ;
    
    length = CheckLength(type, y - yy);
    if (length > 0)
    {
        exploded++;
        // A vertical run of seven FBALLs also counts toward the bonus.
        if (((y - yy) >= numCols) && (type == FBALL))
            EightBlack();

        yy++;
        for (; yy != y + 1; yy++) 
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    xx = x + 1;
    yy = y;
    for(; xx < numCols && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; xx++) ; 
    
    length = CheckLength(type, xx - x);
    if (length > 0)
    {
        exploded++;
        if (((xx - x) >= numCols) && (type == FBALL))
            EightBlack();

        xx--;
        for (; xx != x - 1; xx--)
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    xx = x;
    yy = y;
    for(; yy < numRows && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; yy++) ;
    
    length = CheckLength(type, yy - y);
    if (length > 0)
    {
        exploded++;
        if (((yy - y) >= numCols) && (type == FBALL))
            EightBlack();

        yy--;
        for (; yy != y - 1; yy--)
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    xx = x - 1;
    yy = y;
    for(; xx >= 0 && table[xx + numCols * yy].fieldstate == OBJSTAY
              && table[xx + numCols * yy].@object.objtype == type; xx--) ;
    
    length = CheckLength(type, x - xx);
    if (length > 0)
    {
        exploded++;
        if (((x - xx) >= numCols) && (type == FBALL))
            EightBlack();

        xx++;
        for (; xx != x + 1; xx++)
            InitObject(xx + numCols * yy, length, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
    }

    // The result counts runs, not balls.
    return exploded;
}

/// <summary>
/// Maps a run of `length` balls of `type` to the type the run becomes, or -1 when it does not
/// qualify. The thresholds are 3 ZBALLs, 4 KBALLs, 5 SBALLs, 6 PBALLs and 7 FBALLs.
/// </summary>
public virtual int CheckLength(int type, int length)     //return: new color, -1 cancelled
{

	               switch (type)
                    {
                    case 4:  //ZBALL
                        if (length >= 3)
                            return KBALL;
                    break;
                    
                    
                    case 3:  //KBALL
                        if (length >= 4)
                            return SBALL;
                    break;
                    
                    
                    case 8:  //SBALL
                        if (length >= 5)
                            return PBALL;
                    break;
                    
                    
                    case 2:  //PBALL
                        if (length >= 6)
                            return FBALL;
                    break;
                    
                    
                    case 5:  //FBALL
                        if (length >= 7)
                            return EXPLODE;
                    break;
                    
                    
                    // Punishment balls are the one type whose check has side effects. It is called
                    // for every direction, so each qualifying run applies its effect once. Runs of
                    // 1 or 2 have no effect.
                    case 6:  //punishball
                        if (length == 3)
                        {
                            if (gDiagonalMode == false)
                            {
                                gDiagonalMode = true;
                                PlaySound(SND_DIAGONALPUNISH);
                            }
                            else               //more diagonalmode
                            {   
                                gPunishtype = 5;    //dropall
                                GeneratePunish();
                            }
                            return EXPLODE;
                        }
                        
                        if (length == 4)
                        {
                            gPunishtype = length;
                            GeneratePunish();
                            return EXPLODE;
                        }
                        
                        // Five or more give 10000 points and take 60 s off gGameTime. That
                        // lengthens the generation interval by 60000 / 800 = 75 ms and lowers the
                        // score multiplier.
                        if (length >= 5)
                        {
                            gScore = gScore + 10000;
                            PlaySound(SND_PUNISHBONUS);
                            if (gGameTime > 60000)
                                gGameTime = gGameTime - 60000;
                            return EXPLODE;
                        }
                    break;
                    // Explosions, bombs, bricks and empty cells never convert.
                    default:
                        return -1;
                }                           //switch
    return -1;
}

/// <summary>
/// Applies the punishment coded in gPunishtype, then records it in punishment slot gPunishtype - 3
/// with its duration.
/// </summary>
public virtual void GeneratePunish()    //according to gPunishtype
{
    int new_puntime = 0;

    if (gPunishtype == 0)
        return;
                     
    
    bool again = true;
    // The loop lets one punishment turn into another and be processed again.
    while (again)
    {
        again = false;
        switch (gPunishtype)
    	{
    	    case 3:     //cancels diagonal    
    	    break;
    	    
    	    case 4:     //slip mode (or dropall)
    	        // A second slip while slip mode (slot 1) is still active becomes a drop-all
    	        // instead.
    	        if (punishExists[1])
    	        {
    	            gPunishtype = 5; //* --->dropall   //2 modes are combinated
    	            again = true;
    	        }
    	        else
    	        {
    	            PlaySound(SND_SLIPPUNISH);
    	            gSlipMode = true;
    	            new_puntime = 30000;
    	        }
    	    break;
    	    
    	    case 5:     //dropall
    	        // Drop-all fills the top row at once, then blocks the generator for 2000 ms.
    	        DropAllBalls();
                PlaySound(SND_UHH);
    	        gDropAllMode = true;
    	        new_puntime = 2000;
    	    break;

    	    case 6:     //bonus
    	        new_puntime = 15000;
    	    break;

    	    case 7:     //do nothing
    	        new_puntime = 12000;
    	    break;
    	    
    	    default:
    	    break;
    	 }
    }
    // Records the punishment and restarts its counter, so a repeated bonus restarts its 15 s
    // window. Code 3 is recorded with a duration of 0.
    punishExists[gPunishtype-3] = true;
    punishCounter[gPunishtype-3] = 0;
    punishCounterDest[gPunishtype-3] = new_puntime;
    gPunishtype = 0;
}

/// <summary>
/// Fills every empty, unreserved top cell with a random ball of the same kind GenerateBall picks.
/// </summary>
public virtual void DropAllBalls()
{
    int y;
    int y2;
    int x;
    int type;

    y2 = numRows-1;
    
    for (x = 0; x < numCols; x++)
        if (table[x + numCols * y2].fieldstate == NOOBJECT &&
        table[x + numCols * y2].movein != true)
            {
            table[x + numCols * y2].fieldstate = OBJSTAY;
            type = Mathf.FloorToInt(UnityEngine.Random.Range(0,DABballtypes - 0.0001f));
            type += PBALL;
            if (type == PUNISHBOMB)
                type = ZBALL;
            InitObject(x + numCols * y2, type, LIVING, STANDING, COUNT_INIT, COUNT_INIT, 0, 0);
            }
}     

/// <summary>
/// Handles a completed run of seven FBALLs: ends diagonal mode, then opens or extends the bonus
/// chain.
/// </summary>
public virtual void EightBlack()
{
    bool bonusSound = true;
    
    if (gDiagonalMode == true)
    {
    	gDiagonalMode = false;
        PlaySound(SND_DIAGONALPUNISHEND);
    	bonusSound = false;
    }
    
    // The first run opens the window with no bonus points. Each later run inside the window pays
    // gBonusMode² * 1000 and raises the level, so the second pays 1000, the third 4000 and the
    // fourth 9000. Every run restarts the 15 s window.
    if (gBonusMode == 0)
    {
		if (bonusSound)
	    	PlaySound(SND_BONUSCOMING);
		gBonusMode = 1;
		
		gPunishtype = 6; //bonus
		GeneratePunish();
    }
    else
    {
		if (bonusSound)
	    	PlaySound(SND_BONUS1);
		gScore = gScore + gBonusMode * gBonusMode * 1000;
		gBonusMode++;
		
		gPunishtype = 6; //bonus
		GeneratePunish();
    }
}

/// <summary>
/// Runs the punishment timers and plays the bonus countdown beeps.
/// </summary>
public virtual void ExecutePunish()
{
    for (int i = 0; i < PUNISHNUMBERS; i++)
    {
        if (punishExists[i])
        {
            // Active slots gain this frame's milliseconds. Once a slot passes its duration, its
            // effect is switched off.
            punishCounter[i] = punishCounter[i] + gElapsedTime;
            if (punishCounter[i] > punishCounterDest[i])
            {
                punishExists[i] = false;
                
                switch (i + 3)
                {
                    case 3:    //diagonalmode
                    break;
                    case 4:     //slipmode
                        gSlipMode = false;
				        PlaySound(SND_SLIPPUNISHEND);
                    break;
                    case 5:     //dropall   
                        gDropAllMode = false;
                    break;
                    case 6:     //bonus
                        gBonusMode = 0;
						PlaySound(SND_BEEP);
                    break;
                    case 7:     //nothing
                    break;
                    default:
                    break;
                }
                

            }
            
        }
        
        // Bonus slot 3 beeps at 11, 12, 13 and 14 s into the window. EPnumTic resets while the
        // count is under 10 s, so a restarted window beeps again. The 15 s end beep comes from
        // case 6 above.
        if (i == 3)
        {
            if (punishCounter[i] < 10000) //bonus
                EPnumTic = 0;
            if (gBonusMode != 0)
                if((punishCounter[i] > 11000 && EPnumTic == 0) ||
                   (punishCounter[i] > 12000 && EPnumTic == 1) ||
                    (punishCounter[i] > 13000 && EPnumTic == 2) ||
                     (punishCounter[i] > 14000 && EPnumTic == 3))
                {
	                PlaySound(SND_BEEP);
                    EPnumTic++;
                }
        }
    }

}



/// <summary>
/// Logs type and state of the bottom row only.
/// </summary>
public virtual void DebugFields()
{
    string s = null;
    int sType;
    //DEBUG
    for (int y = 0; y < 1; y++)
        for (int x = 0; x < numCols; x++)
        {
            sType = table[x + numCols * y].fieldstate;
            if (sType == OBJSTAY)
                s = "OBJSTAY";
            else
                if (sType == MOVEOUT)
                    s = "MOVEOUT";
                else
                    if (sType == NOOBJECT)
                        s = "NOOBJECT";
            Debug.Log("objtype:" + table[x + numCols * y].@object.objtype + "  fieldstate:" + s);
        }
} //DEBUG


//------------------------------Field movement---------------------------------

public virtual void MoveEngine()
{
    // Rows are processed bottom-up, so the ball below starts or finishes its move before the one
    // above. TryMoveDown accepts a target that is being vacated, and MoveEnd waits until it is
    // empty, so a whole column falls together.
    for(int y = 0; y < numRows; y++)
        for (int x = 0; x < numCols; x++)
            switch (table[x + numCols * y].fieldstate)
            {
                case 1: // OBJSTAY - NO MOVE
                    TryMoveObject(x, y);
                break;
                case 2: // MOVEOUT
    
                    // The move timer has reached 0; MoveStateEngine clamps it there. Row pushes
                    // are finished all at once in PushEnd, and other moves one by one in MoveEnd.
                    if (table[x + numCols * y].@object.movstatecount == 0)
                    {
                        if (table[x + numCols * y].@object.movstate == MOVELL ||
                            table[x + numCols * y].@object.movstate == MOVERR)
                            PushEnd(x, y, table[x + numCols * y].@object.movstate);
                        else
                            MoveEnd(x, y);
                    }
                break;
                default:
                break;
            }
} 

/// <summary>
/// Starts a fall, or in slip mode a diagonal slide, for a standing ball. Returns whether a move
/// started.
/// </summary>
public virtual bool TryMoveObject(int x, int y)      //return value: true if moved
{
    // The bottom row never moves.
    if (y == 0)
        return false;
    if (TryMoveDown(x, y))  //SIKERES LEPES
        return true;
    // Diagonal slides happen only in slip mode.
    if (gSlipMode == false)
        return false;
    // Edge columns can slide only inward.
    if (x == 0)
    {
        if (TryMoveRight(x, y))
        {
            TMOdirection = "l";
            return true;
        }
        return false;
    }
    else
        if (x == (numCols - 1))
        {
            if (TryMoveLeft(x, y))
            {
                TMOdirection = "r";
                return true;
            }
            return false;
        }
        else
        {                                       //TELE
            // Middle columns try the preferred side first, then the other side. The preference
            // flips only when the preferred side succeeds, so successive slides alternate sides.
            if (TMOdirection == "l")
                if (TryMoveLeft(x, y))
                {
                    TMOdirection = "r";
                    return true;
                }
                else
                {
                    if (TryMoveRight(x, y))
                        return true;
                    else
                        return false;
                }
            if (TMOdirection == "r")
                if (TryMoveRight(x, y))
                {
                    TMOdirection = "l";
                    return true;
                }
                else
                {
                    if (TryMoveLeft(x, y))
                        return true;
                    else
                        return false;
                }
            return false;
        }
}

/// <summary>
/// Requires y &gt;= 1, which TryMoveObject guarantees.
/// </summary>
public virtual bool TryMoveDown(int x, int y)
{
    // The target must be neither a standing ball nor already reserved. A ball that is leaving the
    // target is accepted, because MoveEnd waits for it.
    if (table[x + numCols * (y-1)].movein ||
        table[x + numCols * (y-1)].fieldstate == OBJSTAY)
        return false;                //ODFOGLALT
    // Reserves the target. reservedx = -1 means there is no side cell to release later.
    table[x + numCols * y].fieldstate = MOVEOUT;
    table[x + numCols * (y-1)].movein = true;
    table[x + numCols * y].reservedx = -1;
    table[x + numCols * y].reservedy = -1;
    table[x + numCols * y].destx = x;
    table[x + numCols * y].desty = y-1;


    // Keeps the type, logic timer and angles, and restarts the move timer at 500 ms in the MOVEDD
    // state.
    InitObject(x + numCols * y, table[x + numCols * y].@object.objtype, 0, MOVEDD,
        table[x + numCols * y].@object.logstatecount, COUNT_INIT, table[x + numCols * y].@object.angleX, table[x + numCols * y].@object.angleZ);
    return true;
}

/// <summary>
/// Requires x &lt; numCols - 1 and y &gt;= 1, which TryMoveObject guarantees.
/// </summary>
public virtual bool TryMoveRight(int x, int y)
{
    
    // Both the side cell and the cell below it must be free. Reserving both keeps other balls out
    // of the side cell while this ball passes through it.
    if (table[x+1 + numCols * y].movein ||
        table[x+1 + numCols * y].fieldstate == OBJSTAY)
        return false;                //ODFOGLALT
    if (table[x+1 + numCols * (y-1)].movein ||
        table[x+1 + numCols * (y-1)].fieldstate == OBJSTAY)
        return false;                //ODFOGLALT
    table[x + numCols * y].fieldstate = MOVEOUT;
    table[x+1 + numCols * y].movein = true;
    table[x+1 + numCols * (y-1)].movein = true;
    // The side cell is remembered so MoveEnd or FreeFieldAndObj can release it.
    table[x + numCols * y].reservedx = x+1;
    table[x + numCols * y].reservedy = y;
    table[x + numCols * y].destx = x+1;
    table[x + numCols * y].desty = y-1;   

    InitObject(x + numCols * y, table[x + numCols * y].@object.objtype, 0, MOVEDR,
        table[x + numCols * y].@object.logstatecount, COUNT_INIT, table[x + numCols * y].@object.angleX, table[x + numCols * y].@object.angleZ);
    return true;
}

/// <summary>
/// Mirror image of TryMoveRight; requires x &gt;= 1.
/// </summary>
public virtual bool TryMoveLeft(int x, int y)
{
    
    if (table[x-1 + numCols * y].movein ||
        table[x-1 + numCols * y].fieldstate == OBJSTAY)
        return false;                //ODFOGLALT
    if (table[x-1 + numCols * (y-1)].movein ||
        table[x-1 + numCols * (y-1)].fieldstate == OBJSTAY)
        return false;                //ODFOGLALT
    table[x + numCols * y].fieldstate = MOVEOUT;
    table[x-1 + numCols * y].movein = true;
    table[x-1 + numCols * (y-1)].movein = true;
    table[x + numCols * y].reservedx = x-1;
    table[x + numCols * y].reservedy = y;
    table[x + numCols * y].destx = x-1;
    table[x + numCols * y].desty = y-1;
    
    InitObject(x + numCols * y, table[x + numCols * y].@object.objtype, 0, MOVEDL,
        table[x + numCols * y].@object.logstatecount, COUNT_INIT, table[x + numCols * y].@object.angleX, table[x + numCols * y].@object.angleZ);
    return true;
}

/// <summary>
/// Finishes a wrapping row push for every ball in row y at once.
/// </summary>
public virtual void PushEnd(int x, int y, int direction)
{
    int i;
    int fieldstate;
    int destx;
    int desty;
    int objtype;
    int logstatecount;
    float angleX;
    float angleZ;
    
    // The row forms a ring, and the wrapping ball needs a far-end cell that is itself still
    // leaving. The far-end ball is saved and its cell emptied first. The other balls then finish
    // in an order where each target has just been vacated, and the saved ball is placed last.
    TABLEFIELD s;
    // A leftward push wraps column 0 into the last column, so the saved far end is the last
    // column.
    if (direction == MOVELL)
        s = table[numCols - 1 + numCols * y];
    else
        s = table[0 + numCols * y];
    fieldstate = s.fieldstate;
    destx = s.destx;
    desty = s.desty;
    objtype = s.@object.objtype;
    logstatecount = s.@object.logstatecount;
    angleX = s.@object.angleX;
    angleZ = s.@object.angleZ;

    if (direction == MOVELL)
    {
        i = 0;
        table[numCols - 1 + numCols * y].fieldstate = NOOBJECT;
        for (; i < (numCols - 1); i++)
        {
            // Ascending order: column 0 wraps into the emptied last column, and then each next
            // column moves into the cell just freed.
            if (table[i + numCols * y].fieldstate == MOVEOUT)
                MoveEnd(i, y);
        }
    }
    else
    {
        // A rightward push mirrors this: column 0 is saved, and columns finish from the right.
        i = numCols - 1;
        table[0 + numCols * y].fieldstate = NOOBJECT;
        for (; i > 0; i--)
        {
            if (table[i + numCols * y].fieldstate == MOVEOUT)
                MoveEnd(i, y);
        }
    }
    
    // Only a far-end cell that held a moving ball is restored.
    if (fieldstate == MOVEOUT)
    {
        i = destx;
        y = desty;
        table[i + numCols * y].fieldstate = OBJSTAY;
        table[i + numCols * y].movein = false;
        InitObject(i + numCols * y, objtype, LIVING, STANDING, logstatecount, COUNT_INIT, angleX, angleZ);
        // The restored ball may start falling immediately.
        TryMoveObject(i, y);
    }

}

/// <summary>
/// Moves a finished ball into its destination cell and lets it continue falling if it can.
/// </summary>
public virtual void MoveEnd(int x, int y)
{
    int destx;
    int desty;
    int rx;
    int ry;
    int type;

    destx = table[x + numCols * y].destx;
    desty = table[x + numCols * y].desty;
    // If the destination is still occupied, nothing happens. The move timer stays at 0, so
    // MoveEngine retries every frame.
    if (table[destx + numCols * desty].fieldstate != NOOBJECT)
        return;
    table[x + numCols * y].fieldstate = NOOBJECT;
    type = table[x + numCols * y].@object.objtype;
    // Only the type is cleared. The other object fields are kept and read below for the logic
    // timer and angles.
    table[x + numCols * y].@object.objtype = NOTHING;

    // Releases the side cell a diagonal slide reserved.
    if (table[x + numCols * y].reservedx != -1)
    {
        rx = table[x + numCols * y].reservedx;
        ry = table[x + numCols * y].reservedy;
        table[rx + numCols * ry].movein = false;
    }

    table[destx + numCols * desty].fieldstate = OBJSTAY;
    table[destx + numCols * desty].movein = false;
    

    InitObject(destx + numCols * desty, type, 0, STANDING,
        table[x + numCols * y].@object.logstatecount, COUNT_INIT, table[x + numCols * y].@object.angleX, table[x + numCols * y].@object.angleZ);
    // If the ball cannot keep falling it has landed, and the clack sound plays (PlaySound skips it
    // while the ball channel is busy).
    if (TryMoveObject(destx, desty) == false)
        PlaySound(SND_KOCCAN);
}

//--------state engines-----------------

public virtual void MoveStateEngine()     //move engine
{
    // Counts each object's move timer down, stopping at 0. That 0 is what MoveEngine checks to
    // finish a move.
    for (int x = 0; x < numCols; x++)
        for (int y = 0; y < numRows; y++)
            if (table[x + numCols * y].@object.objtype != NOTHING)
                {
                    table[x + numCols * y].@object.movstatecount = table[x + numCols * y].@object.movstatecount - gElapsedTime;
                    if (table[x + numCols * y].@object.movstatecount < 0)
                        table[x + numCols * y].@object.movstatecount = 0;
                }
}

/// <summary>
/// Counts logic timers down. Expiry is tested with &lt; 0, so an object whose timer is 0, as
/// ordinary balls' is, just stays clamped. When a timer expires, a bomb explodes and an explosion
/// is removed.
/// </summary>
public virtual void LogicStateEngine()        //logic engine
{
    for (int x = 0; x < numCols; x++)
        for (int y = 0; y < numRows; y++)
            if (table[x + numCols * y].@object.objtype != NOTHING)
                {
                    table[x + numCols * y].@object.logstatecount = table[x + numCols * y].@object.logstatecount - gElapsedTime;
                    if (table[x + numCols * y].@object.logstatecount < 0)
                    {
                        table[x + numCols * y].@object.logstatecount = 0;
                        switch (table[x + numCols * y].@object.objtype)
                        {
                            case 7: //PUNISHBOMB
                                BombExplode(x, y);
                            break;
                            case 10: //EXPLODE
                                FreeFieldAndObj(x, y);
                            break;
                            default:
                            break;
                        }
                    }
                }
}

//--------explode------

public virtual void BombExplode(int x, int y)
{
    int type;
    // An empty cell ends the chain.
    if (table[x + numCols * y].fieldstate == NOOBJECT)
        return;
    type = table[x + numCols * y].@object.objtype;
    // Bombs and punishment balls become explosions. They keep their move state and remaining move
    // time, so a moving one finishes its move as an explosion.
    if (type == PUNISHBOMB || type == PUNISHBALL)
        InitObject(x + numCols * y, EXPLODE, LIVING, table[x + numCols * y].@object.movstate,
            COUNT_INIT, table[x + numCols * y].@object.movstatecount, 0, 0);
    // Only bombs spread, into all eight neighbours. Each bomb is converted before its neighbours
    // are visited, so it cannot be reached again and the recursion ends.
    if (type != PUNISHBOMB)
        return;
    if (x > 0)
    {
        BombExplode(x - 1, y);
        if (y > 0)
            BombExplode(x - 1, y - 1);
        if (y < (numRows - 1))
            BombExplode(x - 1, y + 1);
    }
    if (x < (numCols - 1))
    {
        BombExplode(x + 1, y);
        if (y > 0)
            BombExplode(x + 1, y - 1);
        if (y < (numRows - 1))
            BombExplode(x + 1, y + 1);
    }
    if (y > 0)
        BombExplode(x, y - 1);
    if (y < (numRows - 1))
        BombExplode(x, y + 1);
}

/// <summary>
/// Removes a finished explosion from its cell.
/// </summary>
public virtual void FreeFieldAndObj(int x, int y)         //Exploding end
{
    int destx;
    int desty;
    int reservedx;
    int reservedy;
    int movstate;
    
    // If the object was moving, its reservations are released: the destination for every move,
    // plus the side cell for diagonal slides.
    movstate = table[x + numCols * y].@object.movstate;
    if (movstate != STANDING)
    {
        destx = table[x + numCols * y].destx;
        desty = table[x + numCols * y].desty;
        table[destx + numCols * desty].movein = false;
    }
    if (movstate == MOVEDL || movstate == MOVEDR)
    {
        reservedx = table[x + numCols * y].reservedx;
        reservedy = table[x + numCols * y].reservedy;
        table[reservedx + numCols * reservedy].movein = false;
    }

    table[x + numCols * y].fieldstate = NOOBJECT;
    // Resets the cell to an empty, standing object with zero timers.
    InitObject(x + numCols * y, NOTHING, 0, STANDING, 0, 0, 0, 0);
}                 //Explodeends





//---------------------------------Animation---------------------------------------

public virtual void AnimationEngine()
{
    FIELDOBJECT fo;
    float frameCount;
    int id;
    for(int x = 0; x < numCols; x++)
        for (int y = 0; y < numRows; y++)
        {
            id = x + numCols * y;
            fo = table[id].@object;
            // Degrees per frame are elapsed / 1.3888888, that is 0.72 degrees per millisecond, so
            // a 500 ms move turns the ball 360 degrees.
            frameCount = gElapsedTime/1.3888888f;
            switch(table[id].fieldstate)
            {
                case 1: // OBJSTAY
                case 2:  // MOVEOUT
                    // Left moves decrease angleX and right moves increase it. Falls turn angleZ,
                    // in the opposite direction when the ball is upside down (|angleX| >= 90).
                    if (fo.movstate == MOVELL || fo.movstate == MOVEDL)
                        table[id].@object.angleX = table[id].@object.angleX - frameCount;
                    if (fo.movstate == MOVERR || fo.movstate == MOVEDR)
                        table[id].@object.angleX = table[id].@object.angleX + frameCount;
                    if (fo.movstate == MOVEDD)
                        if (Mathf.Abs(fo.angleX) < 90)
                            table[id].@object.angleZ = table[id].@object.angleZ - frameCount;
                        else
                            table[id].@object.angleZ = table[id].@object.angleZ + frameCount;
                break;
                
                default:
                break;
            }
            
            // Frames advance only for moving objects and explosions, one per 21 ms and wrapping
            // after 24. Standing balls keep their frame.
            if ((fo.objtype == NOTHING || fo.movstate == STANDING) && fo.objtype != EXPLODE)
                continue;

            table[id].@object.animstatecount = table[id].@object.animstatecount - gElapsedTime;
            if (table[id].@object.animstatecount < 0)
            {
                table[id].@object.animstatecount = table[id].@object.animstatecount + ANIMCOUNT;
                table[id].@object.animstate = table[id].@object.animstate + 1;
                if (table[id].@object.animstate == MAXANIMSTATES)
                    table[id].@object.animstate = 0;
            }
        }
}
 
 
//---------------------------------Touchscreen handler-----------------------------
 
public virtual bool CheckClickEnabled(int x, int y)
{
    // Outside the tutorial, every touch is allowed.
    if (gGameState != GS_RUN_TUTORIAL)
        return true;
    // y of -1 or -2 is the column-button row, and x a 1-based column that must lie in the gdx
    // range.
    if (y == -1 || y == -2)
        if (x >= gdx1 && x <= gdx2)
            return true;
    if ((y == -1 || y == -2))
        return false;
    // The left arrows (x 0 or 1) must fall in the gly row range, and the right arrows (x >=
    // numCols) in the gry range.
    if (x <= 1 && y >= gly1 && y <= gly2)
        return true;
    if (x >= numCols && y >= gry1 && y <= gry2)
        return true;
    return false;
}    
    
    
/// <summary>
/// Takes the ball at the bottom (row 0) of column x, 0-based, and puts it straight into row height
/// - 1. TouchHandle passes numRows, so it re-enters at the top. The rest of the column then falls
/// through MoveEngine.
/// </summary>
public virtual bool PushCol(int x, int height)
{
    int type;
    int placeY;
    
    placeY = height - 1;
    // Fails if the bottom cell is not a standing ball, whether empty or still moving, or if the
    // target is occupied or reserved.
    if (table[x + numCols * 0].fieldstate != OBJSTAY)
        return false;
    if (table[x + numCols * placeY].fieldstate != NOOBJECT ||
        table[x + numCols * placeY].movein)
        return false;
    type = table[x + numCols * 0].@object.objtype;
    table[x + numCols * 0].fieldstate = NOOBJECT;
    table[x + numCols * 0].@object.objtype = NOTHING;
    table[x + numCols * placeY].fieldstate = OBJSTAY;

    
    // The type was just cleared, but the logic timer and angles are still read from row 0's
    // object.
    InitObject(x + numCols * placeY, type, LIVING,STANDING,
         table[x + numCols * 0].@object.logstatecount, COUNT_INIT, table[x + numCols * 0].@object.angleX, table[x + numCols * 0].@object.angleZ);
    return true;
}

/// <summary>
/// Starts a wrapping push of row y across `width` cells. x == 0 pushes right; any other x pushes
/// left.
/// </summary>
public virtual bool PushRow(int x, int y, int width)
{
    int i;
    int direction;
    bool ret = false;
    
    // Refuses while any cell in the row is part of a move: a ball leaving it, or an empty cell a
    // ball is falling into.
    for (i = 0; i < width; i++)
        if ((table[i + numCols * y].movein && table[i + numCols * y].fieldstate == NOOBJECT)
            || (table[i + numCols * y].fieldstate == MOVEOUT))
            return false;
        
    // The left arrows (x 0) push right; the right arrows push left.
    if (x == 0)
        direction = MOVERR;
        else
        direction = MOVELL;
    for (i = 0; i < width; i++)
        if (table[i + numCols * y].fieldstate == OBJSTAY)
        {
            ret = true;
            table[i + numCols * y].fieldstate = MOVEOUT;
            table[i + numCols * y].movein = false;
            table[i + numCols * y].reservedx = -1;
            table[i + numCols * y].reservedy = -1;
            table[i + numCols * y].desty = y;
            // Each ball's destination is its neighbour, with wrap-around: when pushing left,
            // column 0 goes to width - 1; when pushing right, width - 1 goes to 0.
            if (direction == MOVELL)
                if (i == 0)
                        table[i + numCols * y].destx = width - 1;
                    else
                        table[i + numCols * y].destx = i - 1;
            else
                if (i == (width - 1))
                    table[i + numCols * y].destx = 0;
                else
                    table[i + numCols * y].destx = i + 1;
    
            InitObject(i + numCols * y, table[i + numCols * y].@object.objtype, LIVING, direction,
                table[i + numCols * y].@object.logstatecount, COUNT_INIT, table[i + numCols * y].@object.angleX, table[i + numCols * y].@object.angleZ);
        }
    // Second pass: reserves every cell whose feeding neighbour now holds a moving ball, so falling
    // balls will not target it.
    for (i = 0; i < width; i++)
        if (direction == MOVERR)
        {
        if (i != 0)
            {
            if (table[(i - 1) + numCols * y].fieldstate == MOVEOUT)
                table[i + numCols * y].movein = true;
            }
        else
            if (table[width-1 + numCols * y].fieldstate == MOVEOUT)
                table[i + numCols * y].movein = true;
        }
        else
        if (i != (width - 1))
            {
            if (table[(i + 1) + numCols * y].fieldstate == MOVEOUT)
                table[i + numCols * y].movein = true;
            }
        else
            if (table[0 + numCols * y].fieldstate == MOVEOUT)
                table[i + numCols * y].movein = true;
    
    // Returns true even for an empty row. The rolling sound plays only if some ball moved.
    if (ret)
        PlaySound(SND_GURUL);
    return true;
}

public virtual void TouchHandle(int x, int y)
{
    int newx;

    // The tutorial filter comes first.
    if (!CheckClickEnabled(x, y))
        return;
  
    // Column buttons (x 1 to numCols, y -1 or -2) push the column. On success nothing else
    // happens.
    if (x > 0 && x <= numCols)   //CHECK TOUCH SCREEN
    if (y == -1 || y == -2)     //CHECK TOUCH SCREEN
        if (PushCol(x-1, numRows))           //MOVE COL
            return;

    // x of 0 or 1 pushes a row from the left, and numCols to numCols + 2 from the right. Any other
    // x is ignored.
    switch (x)                  //chose line number
    {
        case 0:                 //left matrix full
            break;
        case 1:                 //left matrix free
            break;
        default:
            if (x != numCols && x != (numCols+1) && x != (numCols+2))  //right field
                return;
        break;
    }
    // Rows outside the pit are ignored. newx only selects the push direction in PushRow.
    if (y >= 0 && y < numRows)     //CHECK TOUCH SCREEN
    {
        if (x == numCols || x == (numCols+1) || x == (numCols+2))
            newx = numCols - 1;
        else
            newx = 0;
        if (PushRow(newx, y, numCols))  //MOVE LINE
            {
            //LINE OK                     
            }
    }
}
 
 
 //---------------------------------Audio output--------------------------------
 
public virtual void PlaySound(int soundId)
{
    // Routes each sound to its source by identifier.
    switch (soundId)
    {
    // The clack plays only when the ball channel is idle, so landings do not restart each other.
    case 9:   //SND_KOCCAN
        if (!gSoundBall.isPlaying) 
        {
            gSoundBall.clip = clipBallKocc;
        	gSoundBall.Play();
        }
        break;
    // The rolling sound always restarts from the beginning.
    case 10: //SND_GURUL:
		if (gSoundBall.isPlaying)
			gSoundBall.Stop();
		gSoundBall.clip = clipBallSlip;
		gSoundBall.Play();
    break;
    case 11: //SND_GAMEOVER
        gSoundBall.PlayOneShot(clipGameover);
    break;
    case 1: //SND_DIAGONALPUNISH
        gSoundModes.PlayOneShot(clipDiagonalMode);
    break;
    case 5: //SND_DIAGONALPUNISHEND
        gSoundModes.PlayOneShot(clipEndDiagonal);
    break;
    case 3: //SND_SLIPPUNISH
        gSoundModes.PlayOneShot(clipSlipMode);
    break;
    case 8: //SND_SLIPPUNISHEND
        gSoundModes.PlayOneShot(clipEndSlip);
    break;
    case 4: //SND_UHH
        gSoundModes.PlayOneShot(clipFiveBalls);
    break;
    case 7: //SND_BONUS1
        gSoundModes.PlayOneShot(clipBonusStarts);
    break;
    case 6: //SND_BONUSCOMING
        gSoundModes.PlayOneShot(clipBonusReached);
    break;
    case 2: //SND_PUNISHBONUS
        gSoundModes.PlayOneShot(clipFiveBricks);
    break;
    case 12: //SND_BEEP
        gSoundBeep.PlayOneShot(clipBeep);
    break;
    case 13: //SND_NEW_HISCORE
        gSoundModes.PlayOneShot(clipNewhiscore);
    break;
    default:
    break;
    }
}
    
public virtual void CheckTouchAreas()
{
    float x, y;
    int k = (2 * numRows + numCols);
    int i;
    int left, up;
    
    // Acts only while a key or mouse button is held. It runs on every OnGUI call.
    if (!Input.anyKey)
	    return;

    // Converts mouse pixels to native units. Unity's mouse y counts from the bottom while GUI y
    // counts from the top. This is the inverse of OnGUI's base matrix.
    x = Input.mousePosition.x / Screen.width * native_width;
    y = (1 - Input.mousePosition.y / Screen.height) * native_height;
    // The first area containing the point wins. If none does, nothing happens.
    for (i = 0; i < k; i++)
	    if (x >= touchArea[i].x
	        && x <= (touchArea[i].x + touchArea[i].width)
	        && y >= touchArea[i].y
	        && y <= (touchArea[i].y + touchArea[i].height))
		    break;
    if (i == k)
	    return;


    // Strips are built top to bottom but rows count from the bottom. Left areas 0 to 10 map to
    // rows 10 to 0, right areas 11 to 21 map to rows 10 to 0, and areas 22 to 28 map to columns 1
    // to 7 with y = -1.
    if (i < numRows)
    {
        left = 0;
        up = numRows - 1 - i;
    }
    else
        if (i < (numRows * 2))
        {
            left = numCols;
            up = 2 * numRows - 1 - i;
        }
        else
        {
            left = i + 1 - 2 * numRows;
            up = -1;
        }
        
    TouchHandle(left, up);
}


//-----------------------------------DRAW----------------------------

public virtual void DrawText(int x, int y, String str, Color color)
 {
    // Draws a black shadow offset by (6, 10), then the colored text, then restores white.
    GUI.color = Color.black;
    GUI.Label(PropRectText(x+6,y+10,0,0), str, gsGameTexts);
    GUI.color = color;
    GUI.Label(PropRectText(x,y,0,0), str, gsGameTexts);
    GUI.color = Color.white;
 }

public virtual void DrawEnabledClick()        //in tutorial
{
    int alph;
    if (gGameState != GS_RUN_TUTORIAL)
        return;
    // Triangle wave: (DECtime / 3) mod 512, folded above 255, rises from 0 to 255 and back over
    // 1536 ms.
    DECtime = DECtime + gElapsedTime;
    alph = (int)((DECtime / 3) % 512);
    if (alph > 255)
        alph = 511 - alph;
       
    GUI.color = new Color(1, 1, 1, alph/256F);
    // Circles mark each allowed arrow. Row i is drawn at screen row numRows - 1 - i, because rows
    // count from the bottom.
    for (int i = 0; i < numRows; i++)
    {
        if (CheckClickEnabled(0, i))
            GUI.Label(PropRect(-8, pitTop+4 + (numRows - 1 - i) * ballHeight, 128, 128), String.Empty, gsSelectCircle);
        if (CheckClickEnabled(numCols, i))
            GUI.Label(PropRect(-16 + (numCols + 1) * ballWidth, pitTop+1 + (numRows-1-i) * ballHeight, 128, 128), String.Empty, gsSelectCircle);
    }
    // Circles mark allowed column buttons 1 to numCols below the pit.
    for(int i = 1; i <= numCols; i++)
        if (CheckClickEnabled(i, -1))
            GUI.Label(PropRect(-8 + i * ballWidth, pitTop-7 + numRows * ballHeight, 128,128), String.Empty, gsSelectCircle);
            
    GUI.color = new Color(1,1,1,1);
}
 
public virtual void DrawObject(int x, int y)
{
    FIELDOBJECT nfo;
    int x0, y0;
    Rect rx = new Rect();
    int tx = 0;
    float ml = MOVSTATELENGTH;
    nfo = table[x + numCols * y].@object;
    // Frame selection: 8 frames per row, with frame rows a quarter of the texture tall, counted
    // from the top. For example, animstate 13 is row 1, column 5, giving xMin 0.625, yMax 0.75 and
    // yMin 0.5.
    if ((nfo.movstate == MOVELL || nfo.movstate == MOVEDL) && nfo.objtype != EXPLODE)
    {
        rx.yMax = 1- (nfo.animstate/8) * uvSlice * 2;
        rx.xMin = nfo.animstate%8 * uvSlice;
    }
    else if ((nfo.movstate == MOVERR || nfo.movstate == MOVEDR) && nfo.objtype != EXPLODE)
    {
        // Rightward moves play the frames backwards (23 - animstate).
        rx.yMax = 1- ((MAXANIMSTATES-1-nfo.animstate)/8) * uvSlice * 2;
        rx.xMin = (MAXANIMSTATES-1-nfo.animstate)%8 * uvSlice;
    }
    else if (nfo.objtype != EXPLODE)
    {
        rx.yMax = 1- (nfo.animstate/8) * uvSlice * 2;
        rx.xMin = nfo.animstate%8 * uvSlice;
    }
    else
    {
        rx.yMin = 0;
        rx.yMax = 1;
        // Explosions ping-pong across strips: animstates 0–5 show strips 0–5, 6–11 show 6–1, 12–17
        // show 0–5, and 18–23 show 6–1.
        if (nfo.animstate <= 5)
            tx = nfo.animstate;
        else
            if (nfo.animstate <= 11)
                tx = 12 - nfo.animstate;
            else
                if (nfo.animstate <= 17)
                    tx = nfo.animstate - 12;
                else
                    if (nfo.animstate <= 23)
                        tx = 24 - nfo.animstate;
        rx.xMin = tx * exSlice;
    }
    rx.xMax = rx.xMin;
    rx.xMax = rx.xMax + ((nfo.objtype == EXPLODE) ? exSlice : uvSlice);
    if (nfo.objtype != EXPLODE)
        rx.yMin = rx.yMax - uvSlice * 2;

    // Horizontal moves are drawn between source and destination. The offset is 0 at a counter of
    // 500 and a full cell at 0, so a counter of 250 is half a cell.
    x0 = x * ballWidth + pitLeft;
    if (nfo.movstate == MOVEDL || nfo.movstate == MOVELL)
        x0 = (int)(x0 - (ballWidth - ballWidth * (nfo.movstatecount/ml)));
    if (nfo.movstate == MOVEDR || nfo.movstate == MOVERR)
        x0 = (int)(x0 + (ballWidth - ballWidth * (nfo.movstatecount/ml)));
    // Falls and slides go from the source row at 500 to one row lower at 0. A standing ball in the
    // top row (y = 10) is drawn at 116 + 127 - 127 = 116, which is pitTop.
    if (nfo.movstate == MOVEDL || nfo.movstate == MOVEDD || nfo.movstate == MOVEDR)
        y0 = (int)(pitTop + ballHeight * (numRows - y) - ballHeight * (nfo.movstatecount/ml));
    else
        y0 = pitTop + ballHeight * (numRows - y) - ballHeight;

	int index=0;
    switch(nfo.objtype)
	{
    	case 4: // ZBALL
    	    index = 1;
    	break;
    	case 3: // KBALL
    	    index = 3;
    	break;
    	case 8: // SBALL
    	    index = 5;
    	break;
    	case 2: // PBALL
    	    index = 7;
    	break;
    	case 5: // FBALL
    	    index = 9;
    	break;
    	case 6: // PUNISHBALL
    	    index = 11;
    	break;
    	case 10: // EXPLODE
    	    index = 13;
    	break;
    	
    }
    // A ball falling straight down uses the even sheet that follows its odd one.
    if (nfo.movstate == MOVEDD && nfo.objtype != EXPLODE)
        index++;
	// Drawn 5 units larger than a cell so neighbouring balls overlap slightly.
	GUI.DrawTextureWithTexCoords(PropRect(x0,  y0, ballWidth+5,ballHeight+5), imageBall[index], rx, true);
}
 
  public virtual void BuildTouchAreas()
 {
    int n;
    int i;
    n = 0;
    //LEFT MATRIX TOUCHPOINTS
    for (i = 0; i < numRows; i++)
    {
        // These are the native coordinates of the arrow strips: one ballHeight per row starting at
        // y 120, with left strips partly off screen at x -100. They go through PropRect so touches
        // match the scaled layout.
        touchArea[n] = PropRect(-100, i * ballHeight + 120, 215, ballHeight);
        n++;
    }

    //RIGHT MATRIX TOUCHPOINTS
    for (i = 0; i < numRows; i++)
    {
        // Right arrow strips span x from 964 to 1179, partly past the 1080 edge.
        touchArea[n] = PropRect(964, i * ballHeight + 120, 215, ballHeight);
        n++;
    }

    //LOW TOUCHPOINTS
    for (i = 0; i < numCols; i++)
    {
        // Column buttons sit under the pit, each 177 units tall starting at y 1515.
        touchArea[n] = PropRect(pitLeft + i * ballWidth, 1515, ballWidth, 177);
        n++;
    }
 }
 
  public virtual void DrawPlayfield()
{
    float blinkp;
    // Background first, then flakes and labels, with the table last so balls appear on top.
    GUI.Label(PropRect(0,0, native_width, native_height), String.Empty, gsPlayfield2);
    DrawMenuSnowflakes();

    DrawText(35, 1700, "Score:", levelColor[gSelectedSkin]);
    DrawText(240, 1700, String.Empty + gScore, Color.white);
    DrawText(35, 1810, "Bonus:", levelColor[gSelectedSkin]);

    // Shows the payout of the next bonus run, gBonusMode² * 1000.
    DrawText(250, 1810, String.Empty + (gBonusMode * gBonusMode * 1000), Color.white);

    if (gBonusMode != 0)
    {
        DrawText(630, 1810, "Time left:", levelColor[gSelectedSkin]);
        // Time left = 15 - counter / 1000, rounded to tenths. For example, 3456 ms gives 11.544,
        // which shows as 11.5.
        blinkp = punishCounter[3];
        blinkp = 15f-blinkp/1000F;
        blinkp = Mathf.Round(blinkp*10)/10;
        DrawText(930, 1810, String.Empty + blinkp, Color.white);
    }

    if (gSlipMode)
    {
        DrawText(630, 1700, "Slip time:", levelColor[gSelectedSkin]);
        // Slip mode uses slot 1 and lasts 30 s.
        blinkp = punishCounter[1];
        blinkp = 30f-blinkp/1000F;
        blinkp = Mathf.Round(blinkp*10)/10;
        DrawText(920, 1700, String.Empty + blinkp, Color.white);
    }

    if (gDiagonalMode)
    {
        // Restarts the blink when the mode has just begun.
        if (!DPdiagonalMode)
            dBlinkTimer = 0;
        if(gNumGUICall == 1) //must be elapsed time!
		    dBlinkTimer = dBlinkTimer + gElapsedTime;
        // 2000 ms cycle: the banner is visible for 1500 ms and hidden for 500 ms.
        if (dBlinkTimer > 2000)
	    dBlinkTimer = dBlinkTimer - 2000;
        if (dBlinkTimer < 1500)
            DrawText(315, 25, "DIAGONAL MODE", levelColor[gSelectedSkin]);
    }

    DPdiagonalMode = gDiagonalMode;
    
    GUI.color = Color.white;
    DrawTable();
}

public virtual void Speclabel(int x0, int y0, int num) 
{
	Speclabel(x0,y0,String.Empty + num);
}
 
public virtual void Speclabel(int x0, int y0, String str)
{
	Rect rect = new Rect();
    // Draws a shadow offset by (5, 3) under the label, then the label itself at the given
    // position.
    x0 += 5;
    y0 += 3;
    rect = PropRectText(x0, y0, 0,0);
    GUI.Label(rect, str, gsHiScoresShadow);
    x0 -= 5;
    y0 -= 3;
    rect = PropRectText(x0, y0, 0, 0);
    GUI.Label(rect, str, gsHiScores);
}

 public virtual void DrawMenuSnowflakes()   //menu and high scores
{
    int type;
    Rect rect = new Rect();
    float flakeSize;
    float X;
    // Flakes are dimmed on the playfield and the game-over screen.
    if (gGameState == GS_RUN_GAME || gGameState == GS_GAME_OVER)
        GUI.color = new Color(0.8f, 0.8f, 0.8f, 0.8f);
    for (int i = 0; i < numMenuBalls; i++)
	{
		if(menuBalls[i].x == -1)
			continue;
			
		if (menuBalls[i].width == ZBALL) //ZBALL
            type = 1;
        else if (menuBalls[i].width == KBALL) //KBALL
            type = 3;
        else if (menuBalls[i].width == SBALL) //SBALL
            type = 5;
        else if (menuBalls[i].width == PBALL) //PBALL
            type = 7;
        else if (menuBalls[i].width == FBALL) //FBALL
            type = 9;
        else if (menuBalls[i].width == PUNISHBALL) //PUNISHBALL
            type = 11;
        rect.xMin = 0;
        rect.xMax = 1;
        rect.yMin = 0;
        rect.yMax = 1;
        // Size is 30 times the speed, from 15 to 120 units, so faster flakes look larger and
        // nearer.
        flakeSize = menuBalls[i].height*30;
        // Position adds the sway to x. y is converted from tenths and shifted up 137 units, so a
        // new flake starts above the screen.
        X = menuBalls[i].x + menuBalls[i].width;
        GUI.DrawTextureWithTexCoords(PropRect(X, menuBalls[i].y/10 - ballHeight - 10, flakeSize,flakeSize), snowflake[0], rect, true);
	}
	
    GUI.color = Color.white;
}
 
public virtual void DrawBall(int type, int x, int y)      //Calcbackground
{
    int color;
    Rect rx = new Rect();
    int tx = 0;
    int ty;
    int animstate;

    // Draws a ball for the help screens. Balls use their even, falling sheet, punishment balls
    // sheet 12 and explosions sheet 13.
    switch (type)
    {
        case 4: //ZBALL
            color = 2;
        break;
        case 3: //KBALL
            color = 4;
        break;
        case 8: //SBALL
            color = 6;
        break;
        case 2: //PBALL
            color = 8;
        break;
        case 5: //FBALL
            color = 10;
        break;
        case 10: //EXPLODE
            color = 13;
        break;
        case 6: //PUNISHBALL
            color = 12;
        break;
        default:
            color = 0;
        break;
    }
    if (type != EXPLODE)
    {
        // The frame comes from the y position, so a ball drawn lower each frame appears to roll.
        // At y = 1030: round(343.3) = 343, and 343 mod 24 = 7, giving xMin 0.875 and yMax 1.
        ty = Mathf.RoundToInt(y/3f) % MAXANIMSTATES;
        rx.xMin = ty%8 *uvSlice;
        rx.yMax = 1- (ty/8)*2*uvSlice;
    }
    else
    {
        // Explosion frames advance every 20 ms of gGameTime.
        animstate = (int)(gGameTime/20) % MAXANIMSTATES;
        if (animstate <= 5)
            tx = animstate;
        else
            if (animstate <= 11)
                tx = 12 - animstate;
            else
                if (animstate <= 17)
                    tx = animstate - 12;
                else
                    if (animstate <= 23)
                        tx = 24 - animstate;
        rx.xMin = tx * exSlice;
    }
    if (type == EXPLODE)
    {
        rx.xMax = rx.xMin + exSlice;
        rx.yMin = 0;
        rx.yMax = 1;
    }
    else
    {
        rx.xMax = rx.xMin + uvSlice;
        rx.yMin = rx.yMax - 2*uvSlice;
    }

    GUI.DrawTextureWithTexCoords(PropRect(x, y, ballWidth+5,ballHeight+10), imageBall[color], rx, true);
}
 
public virtual void DrawDarkStripe(int y1, int height)
{
    GUI.Label(PropRect(0, y1, native_width, height), String.Empty, gsDarkBack);
    GUI.Label(PropRect(0, y1, native_width, 4), String.Empty, gsColorBlack);
    GUI.Label(PropRect(0, y1 + height - 4, native_width, 4), String.Empty, gsColorBlack);
}
 
public virtual void DrawEnterHiscore(int iy)
{
    GUI.Label(PropRect(0,0, native_width, native_height), String.Empty, gsMainMenu);
    DrawMenuSnowflakes();
    DrawDarkStripe(670+iy, (int)(native_height - 1340));
    GUI.Label(PropRect(100, 730+iy, native_width - 200, 150), String.Empty, gsEnterHiscore);
    DrawDarkStripe(915+iy, 115);
    // The name is limited to 9 characters.
    gHiscoreName = GUI.TextField(PropRectTextField(30, 910+iy, native_width, 150), gHiscoreName, 9, gsEditHiscore);
    // OK writes 10 * 10 = 100, which Update's GS_ENTER_HISCORE case consumes.
    if (GUI.Button(PropRect(425, 1100+iy, 230, 100), String.Empty, gsButton))
        gPressedButton = 10 *gGameState;
    Speclabel(505, 1110+iy, "OK");
}

public virtual void DrawSkinSelection(int iy)
{
    int i;
    GUI.Label(PropRect(0,0, native_width, native_height), String.Empty, gsMainMenu);
    DrawDarkStripe(310, (int)(native_height - 620 + iy));
    // Seven radio rows. The selected row is drawn with the "on" style and its click is ignored.
    for (i = 0; i < 7; i++)
    {
        Speclabel(190, 580+i*120+iy, gSkinName[i]);
        if (i == gSelectedSkin)
            GUI.Button(PropRect(790, 580+i*120+iy, 100, 100), String.Empty, gsRadioOn);
        else
            if (GUI.Button(PropRect(790, 580+i*120+iy, 100, 100), String.Empty, gsRadioOff))
            {
                gSelectedSkin = i;
                PlaySound(SND_KOCCAN);
            }
    }
    if (GUI.Button(PropRect(720, 1440+iy, 230, 100), String.Empty, gsButton))
        gPressedButton = 10 *gGameState;
    Speclabel(800, 1450+iy, "OK");
    
    // Back, or Escape, writes 91, which SkinSelector reads as Back.
    if (GUI.Button(PropRect(430, 1440+iy, 230, 100), String.Empty, gsButton) || gBackPressed)
	{
		gBackPressed = false;
    	gPressedButton = 10 *gGameState + 1;    //exit
	}
	Speclabel(470, 1450+iy, "Back");
}
 
public virtual void DrawMainMenu(int iy)
{
    // iy920 shifts the score tables below the buttons.
    int iy920 = iy + 920;
    int i;
    int y;
	string str=null;

    GUI.Label(PropRect(0,0, native_width, native_height), String.Empty, gsMainMenu);
    DrawMenuSnowflakes();
    GUI.color = new Color(1,0,0,0.6f);
    GUI.Label(PropRect(40, 220+iy920, 1000, 1160), String.Empty, gsScoreback);
    GUI.color = Color.white;
    GUI.Label(PropRect(150, 10+iy, 780, 470), String.Empty, gsTitle);

    if (GUI.Button(PropRect(700, 500+iy, 380, 120), String.Empty, gsStartButton))
        startPressed = true;
    Speclabel(760, 520+iy, "Start");
    if (GUI.Button(PropRect(700, 700+iy, 380, 120), String.Empty, gsHelpButton))
        helpPressed = true;
    Speclabel(760, 720+iy, "Help!");
    // Quit, or Escape on this screen, closes the application.
    if (GUI.Button(PropRect(700, 900+iy, 380, 120), String.Empty, gsQuitButton) || gBackPressed)
    	{
        quitPressed = true;
        Application.Quit();
    	}
    Speclabel(760, 920+iy, "Quit");

    Speclabel(350, 300+iy920, "Local Heroes");
    Speclabel(270, 650+iy920, "World Champions");
    // Local rows start at y 380 and world rows at 735, each 75 apart. Only positive scores are
    // listed, and "Loading..." is shown until the world fetch completes.
    for (i=0; i<hiscore_manager.numHiscores; i++)
    {
        y = 380+i*75+iy920;
        Speclabel(140, y, (i+1)+".");
        // local hiscore
        if (hiscore_manager.resultScores[i] > 0)
        {
            Speclabel(220, y, hiscore_manager.resultNames[i]);
            str = String.Empty+hiscore_manager.resultScores[i];
            Speclabel(560, y, str);
            }
        //world hiscore	
		if (!hiscore_manager.wwwGetScoreComplete)
		    Speclabel(400, 735+iy920, "Loading...");
		else {
			y = 735+i*75+iy920;
       		Speclabel(140, y, (i+1)+".");
       		if (hiscore_manager.wwwResultScoresA[i] > 0) {
            	Speclabel(220, y, hiscore_manager.wwwResultNamesA[i]);
            	str = String.Empty+hiscore_manager.wwwResultScoresA[i];
		      	Speclabel(560, y, str);
		        }
		  }
    }
}

public virtual void DrawHelpScreen1(int iy)
{
    int type = 0;
    int count = 0;
    int i;
    
//SCREEN1
    GUI.Label(PropRect(0,0, native_width, native_height), String.Empty, gsMainMenu);
    DrawMenuSnowflakes();
    
    DrawDarkStripe(100, 1520+iy);
    Speclabel(400, 160+iy, "To play...");
    
    // The alpha changes once per frame, by a full 0 to 1 over 500 ms, bouncing between the limits.
    if(gNumGUICall == 1)
    {
	    if (DHCalphaAdd)
	        DHCalpha += gElapsedTime/500f;
	    else
	        DHCalpha -= gElapsedTime/500f;
	}
    if (DHCalphaAdd && (DHCalpha>=1))
    {
        DHCalpha = 1;
        DHCalphaAdd=false;
    }
    if (!DHCalphaAdd && (DHCalpha<=0))
    {
        DHCalpha = 0;
        DHCalphaAdd=true;
    }
    Speclabel(40, 330+iy, "Touch the arrows to move");
    Speclabel(40, 410+iy, "the fallen balls!");
    GUI.Label(PropRect(750, 290+iy, 300, 295), string.Empty, gsHelpContpic);
    GUI.color = new Color (1,1,1,DHCalpha);
    GUI.Label(PropRect(750, 290+iy, 300, 295), string.Empty, gsHelpContpic2);
    GUI.color = Color.white;

    // The demo advances one step each time DHCstepCount passes 200. It grows by 1 per 7.5 ms, so
    // a step takes about 2.6 s, and steps 6 and 7 restart at 100 so they take about 0.75 s.
    if(gNumGUICall == 1)
    	DHCstepCount = DHCstepCount + gElapsedTime/7.5f;
    // Each overflow restarts the counter and advances the step, with a clack for the landed ball
    // on reaching steps 2 to 6. Step 8 wraps back to step 1 below.
    if (DHCstepCount > 200)
    {
        DHCstepCount = -150;
        DHCstep++;
        if (DHCstep >= 6 && DHCstep < 8)
            DHCstepCount = 100;
        if (DHCstep < 7)
        	PlaySound(SND_KOCCAN);
    }
    if (DHCstep == 8)
    {
        DHCstep = 1;
        DHCsoundStarted = false;
    }
    // Steps map to a type and count: step 1 shows two ZBALLs, and so on up to step 6, which shows
    // seven explosions. Step 7 draws nothing and works as a pause.
    if (DHCstep == 1)
    {
        type = ZBALL;
        count = 2;
    }
    if (DHCstep == 2)
    {
        type = KBALL;
        count = 3;
    }
    if (DHCstep == 3)
    {
        type = SBALL;
        count = 4;
    }
    if (DHCstep == 4)
    {
        type = PBALL;
        count = 5;
    }
    if (DHCstep == 5)
    {
        type = FBALL;
        count = 6;
    }
    if (DHCstep == 6)
    {
        type = EXPLODE;
        count = 7;
    }

    Speclabel(40, 650+iy, "Grouped balls change their");
    Speclabel(40, 730+iy, "color - also diagonally:");
    // A row of `count` balls at y 1030.
    for (i = 0; i < count && DHCstep <= 6; i++)
        DrawBall(type, 116+ballWidth*i, 1030);
    // In steps 1 to 5, once the counter is non-negative, a ball of the same type falls from 830 to
    // 1030 into the next slot, taking 200 * 7.5 = 1500 ms.
    if (DHCstep <=5 && DHCstepCount >= 0)
        DrawBall(type, 116+ballWidth*i, (int)(830+DHCstepCount));
    Speclabel(170, 1230+iy, "...and 7 browns vanish.");
    Speclabel(110 , 1330+iy, "Repeat it to collect bonus!");
    // The bonus sound plays once per demo cycle.
    if (DHCstep == 6 && !DHCsoundStarted)
    {
        DHCsoundStarted = true;
        PlaySound(SND_BONUSCOMING);
    }


    
    if (GUI.Button(PropRect(206, 1480+iy, 230, 100), String.Empty, gsButton) || gBackPressed)
	 {
		gBackPressed = false;
        gGameState = GS_RESTART_MAIN_MENU;
	 }
    Speclabel(250, 1490+iy, "Back");
    
    if (GUI.Button(PropRect(643, 1480+iy, 230, 100), String.Empty, gsButton))
    {
        // Next starts the second demo from its first step.
        DHC2step = 1;
        DHC2stepCount = -200;
        DHC2soundStarted = false;
        gGameState = GS_HELP_SCREEN2;
    }
    Speclabel(680, 1490+iy, "Next");
}

public virtual void DrawHelpScreen2(int iy)
{
    int count = 0;
    int i;
    
//SCREEN2
    GUI.Label(PropRect(0,0, native_width, native_height), String.Empty, gsMainMenu);
    DrawMenuSnowflakes();
    DrawDarkStripe(100, 1520+iy);
    Speclabel(120, 160+iy, "Be careful with elf balls!");
    
    // Each step runs from -200 to 1000, that is 1200 * 7.5 = 9000 ms, and step 4 wraps back to 1.
    if(gNumGUICall == 1)
    	DHC2stepCount = DHC2stepCount + gElapsedTime/7.5f;
    if (DHC2stepCount > 1000)
    {
        DHC2stepCount = -200;
        DHC2step++;
        if (DHC2step >= 6 && DHC2step < 8)
            DHC2stepCount = 100;
        DHC2soundStarted = false;
    }
    if (DHC2step == 4)
        DHC2step = 1;
    if (DHC2step == 1)
        count = 0;
    if (DHC2step == 2)
        count = 1;
    if (DHC2step == 3)
        count = 2;
    // From 0 to 300 (2250 ms) a punishment ball falls from 580 to 880 into slot 2, next to two
    // others plus `count` more. From 300 to 400, count + 3 explosions (3, 4 or 5) appear. Above
    // 300 the step's caption and its sound follow.
    if (DHC2stepCount < 300)
    {
        for (i = 0; i < 2; i++)
            DrawBall(PUNISHBALL, 238 + ballWidth * i, 880);
        for (i = 0; i < count; i++)
            DrawBall(PUNISHBALL, 238 + ballWidth * (i + 3) ,880);
    }
    if (DHC2step <= 5 && DHC2stepCount >= 0 && DHC2stepCount < 300)
        DrawBall(PUNISHBALL, 238 + ballWidth * 2, (int)(580 + DHC2stepCount));
    if (DHC2stepCount > 300 && DHC2stepCount < 400)
    {
        for (i = 0; i < (count + 3); i++)
            DrawBall(EXPLODE, 238 + ballWidth * i, 880);
    }

    if (DHC2step == 1)
    {
        Speclabel(40, 360+iy, "Collecting 3 results");
        Speclabel(40, 440+iy, "diagonal mode... that is bad...");
        if (DHC2stepCount > 300)
        {
        Speclabel(310, 1060+iy, "DIAGONAL MODE");
        Speclabel(90 , 1230+iy, "Group 7 browns diagonally");
        Speclabel(260 , 1310+iy, "to end this mode!");
        if (!DHC2soundStarted)
        {
                DHC2soundStarted = true;
                PlaySound(SND_DIAGONALPUNISH);
        }
        }
    }
    
    if (DHC2step == 2)
    {
        Speclabel(40, 360+iy, "Collecting 4 results slip mode...");
        Speclabel(40, 440+iy, "that is good...");
        if (DHC2stepCount > 300)
        {
        Speclabel(400, 1060+iy, "SLIP MODE");
        Speclabel(90 , 1240+iy, "High columns will collapse...");
        Speclabel(280 , 1310+iy, "lasts 30 seconds");
        if (!DHC2soundStarted)
        {
            DHC2soundStarted = true;
                PlaySound(SND_SLIPPUNISH);
        }
        }
    }

    if (DHC2step == 3)
    {
        Speclabel(40, 360+iy, "Collecting 5 gives 10000 Bonus");
        Speclabel(40, 440+iy, "points... that is very good!");
        if (DHC2stepCount > 300)
        {
        Speclabel(380, 1230+iy, "That is all!");
        if (!DHC2soundStarted)
        {
            DHC2soundStarted = true;
                PlaySound(SND_PUNISHBONUS);
        }
        }
    }
    
    if (GUI.Button(PropRect(206, 1480+iy, 230, 100), String.Empty, gsButton) || gBackPressed)
	 {
		gBackPressed = false;
        gGameState = GS_HELP_SCREEN1;
	 }
    Speclabel(245, 1490+iy, "Back");
    
    // OK starts the interactive tutorial.
    if (GUI.Button(PropRect(643, 1480+iy, 230, 100), String.Empty, gsButton))
        StartTutorial();
    Speclabel(718, 1490+iy, "OK");
}

public virtual void OnGUI()
{
    // The base matrix stretches native units over the whole screen. The text-matrix state is reset
    // because the matrix has just been replaced.
    float native_ratio_x = Screen.width / native_width;
    float native_ratio_y = Screen.height / native_height;
    gNumGUICall++;
    GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (native_ratio_x, native_ratio_y, 1));
    guiMatrixTXTState=false;

	// gBackPressed turns true on the first call in which Escape is held and stays true while it is
	// held, until a screen consumes it. After that the held key gives no new press, because
	// OGUIescEnabled stays false.
	if (Input.GetKey(KeyCode.Escape) && (OGUIescEnabled || gBackPressed))
	    gBackPressed = true;
	else
	    gBackPressed = false;
	OGUIescEnabled = !Input.GetKey(KeyCode.Escape);
	    
    if (gGameState == GS_MAIN_MENU)
        DrawMainMenu(0);
    if (gGameState == GS_HELP_SCREEN1)
        DrawHelpScreen1(0);
    if (gGameState == GS_HELP_SCREEN2)
        DrawHelpScreen2(0);
    if (gGameState == GS_SELECT_SKIN)
        DrawSkinSelection(0);
    if (gGameState == GS_RUN_GAME || gGameState == GS_RUN_TUTORIAL)
    {
        DrawPlayfield();
        // Touches are read only on the playfield.
        CheckTouchAreas();
        // Back during a game ends it; during the tutorial it returns to the menu.
        if (gBackPressed)
        {
    		if (gGameState == GS_RUN_GAME)
    		{
    	    	gGameState = GS_GAME_OVER;
    	    	PlaySound(SND_GAMEOVER);
    		}
    		else
    	    	gGameState = GS_GAME_STARTING;
        	gBackPressed = false;
    	}
	}
	if (gGameState == GS_ENTER_HISCORE)
		DrawEnterHiscore(0);
    if (gGameState == GS_RUN_TUTORIAL)
    {
		// Caption drawn with a shadow offset by (5, 3).
		GUI.Label(PropRectText(155, 153, 780, 800), gtext[tTextNum], gsTutorTextsShadow);
		GUI.Label(PropRectText(150, 150, 780, 800), gtext[tTextNum], gsTutorTexts);
    	// The OK button appears at the last caption and writes 200 for HandleTutorialButtons.
    	if (tTextNum == 21)
    	    if (GUI.Button(PropRect(360, 450, 360, 150), String.Empty, gsOKButton) || gBackPressed) {
				gBackPressed = false;
				gPressedButton = 10 * gGameState;
				}
    	DrawEnabledClick();
    }
    if (gGameState == GS_GAME_OVER)
    {
        DrawPlayfield();
        DrawDarkStripe(400, 600);
        DrawDarkStripe(400, 600);
        // An invisible full-screen button: any click, or Back, moves on to the high-score check.
        if (GUI.Button(PropRect(0, 0, native_width, native_height), String.Empty, gsEmptyStyle) || gBackPressed) {
           gGameState = GS_HIGH_SCORE_START;
   	    	gBackPressed = false;
   	    }
            GUI.Label(PropRect(240, 500, 600, 400), String.Empty, gsGameOver);
    }

	// Switches between the shrunk and the stretched layout, then rebuilds the scale factors and
	// touch areas.
	if (gMaximizeEnabled)
	{
		if (gPropDisplay)
			if (GUI.Button(PropRect(1000,-20,100,100), String.Empty, gsMaximize)) {
				gPropDisplay = false;
				CalculateGraphicsConstants ();
        		BuildTouchAreas ();
				}
		if (!gPropDisplay)
			if (GUI.Button(PropRect(1000,-20,100,100), String.Empty, gsMinimize)) {
				gPropDisplay = true;
				CalculateGraphicsConstants ();
        		BuildTouchAreas ();
				}
	}
}

//-----------------------Debug cp------------------------------------

public virtual void WriteDebugInfo()
{
    //no code here
}

//--entry-point--

public virtual void Main()
{
}
}
