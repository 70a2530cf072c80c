#region Using Statements
using System;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using CustomAvatarAnimation;
using MonkeyPoop;
using Highscores;
using MonkeyPartSplatter;
using WelleLix;
using Lotus.Threading;



#endregion

namespace CustomAvatarAnimationSample
{
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;                     //The GraphicsDeviceManager
        SpriteBatch spriteBatch;                            //The SpriteBatch

        // Game component for drawing player name and profile
        GamerServicesComponent GamerServices;

        KeyboardState KS;       //Current Keyboard State
        KeyboardState LKS;      //Last Keyboard State

        GamePadState GS;       //Current GamePad State
        GamePadState LGS;       //Last GamePad State

        GamePadState GS2;       //Current GamePad State
        GamePadState LGS2;       //Last GamePad State

        PlayerIndex firstPlayerIndex;
        PlayerIndex secondPlayerIndex;

        ScreenAdjuster ScreenTester;        //Used To Change Size of the overall screen
        Texture2D ScreenAdjusterOverlay;    //Overlay used for ScreenTester

        StorageContainer container;

        /// <summary>
        /// The game starts in the intro; LoadContent loads only the intro before the rest loads in
        /// the background.
        /// </summary>
        GameState CurrentGameState = GameState.Intro;
        /// <summary>
        /// Written by the loading thread and read by the game loop; true only after
        /// LoadEverythingElse has finished.
        /// </summary>
        bool EverythingLoaded = false;
        bool Betting = true;

        private bool operationPending = false;

        int PoopCount = 0;                  //How many poops have been thrown
        bool Paused = false;                //Whether the game is paused
        bool MultiPlayer = false;           //Whether a second player is playing
        bool OkCheckInput = true;           //Whether input may be checked

        Texture2D WinScreen;                //Win Screen Image
        Texture2D LoseScreen;               //LoseScreen
        Texture2D PauseScreen;              //Screen used when game is paused
        Texture2D HowToPlay;               //Whether to render the How to play Screen
        Texture2D PartTexture;               //Texture Used When generating body parts
        Texture2D BloodTexture;             //Texture Used to make particle Blood
        Texture2D Court;                    //Court Image
        Texture2D Stands;                   //Stands Image
        Texture2D Blank;                    //Blank Amulet
        Texture2D MonkeyAnimationTexture;   //Texture Used For New Monkey Animations

        Boolean ScreenSizeLoaded = false;   //Used to determin if any screen resizing has occured yet

        List<MovieInstance> BloodExplosions;    //List Of Blood Explosions Used When monkey Is Hit By Paint
        List<MovieInstance> PoopExplostions;    //List Of Poop Explosions When Monkey AHit Paint Fails

        RenderTarget2D BackgroundRender;    //Render target used to Preload a lot of the render work
        RenderTarget2D ScreenRender;        //Render Target used for back buffer, used to add poop splatter
        RenderTarget2D SpareRender;         //The other background render target; it and BackgroundRender take turns
        Texture2D BackgroundImage;          //Background Image, Includes court, and stands
        Texture2D PoopOverlay;              //Poop Splatter currently using placeholder don't have a good one

        Texture2D PoopSprite;               //Used for rotating poop billboard
        Texture2D PoopImage;                //Poop Image to be rotated
        Texture2D DeflectedPoopImage;       //Monkey Poop Image deflected off of player
        List<ThrownPoop> Poops = new List<ThrownPoop>();             //List Of Poops For the Monkey
        List<ThrownPoop> DeflectedPoops = new List<ThrownPoop>();    //List Of Poops For the Player
        float PoopSpeed = 10;               //How Fast the Monkeys Throw the Poop

        Poop poop;
        PresentationParameters pp;
        Texture2D TempTexture;

        Color[] PoopData;                   //Poop Color data used to get a bounding rectangle

        Song CrowdCheer;
        Song MainTheme;

        SoundEffect Hit;                    //SoundEffect When Monkey Is Hit With Paint
        SoundEffect ActiveHit;              //SoundEffect Of Monkey Poop Hitting Player
        SoundEffect SaberHit;               //Laser Hitting Player
        SoundEffect[] Miss = new SoundEffect[2];                 //SoundEffects For Poop Missing the player from the front
        SoundEffect[] SaberMiss = new SoundEffect[2];            //Sound played when the lightsabre deflects a poop
        SoundEffect[] ActiveMiss;           //SoundEffects For Poop Missing the player from the side

        List<SoundEffectInstance> MonkeyChatterList = new List<SoundEffectInstance>();
        int NextChatterSoundCount = 0;

        float ControllerVibration = 0;     //How Much Controller Should Vibrate

        int PoopsDeflected = 0;             //How Many Poops The Player Has Deflected With The Shield
        Texture2D PlayerImage;              //2D Image of the Player
        Texture2D PlayerWeaponImage;        //2D Image of the weapon the player is using
        Texture2D RegularSuit;              //Regular Player Image
        Texture2D GreySuit;                 //Grey Player Image
        Texture2D RedSuit;                  //Red Player Image

        Texture2D Mallet;
        Texture2D Mace;
        Texture2D Axe;
        Texture2D LightSaber;

        Player Play;                        //The Player
        Model AxeModel;                     //3D Axe Model
        Model MaceModel;                    //3D Mace Model
        Model MalletModel;                  //3D Mallet Model
        Model LightSword;                   //3D LightSaber Model
        Model ActiveWeaponModel;            //The 3D Model of the Weapon the player is using
        Model CricketModel;                 //3D Cricket Bat Model
        float RangeModifier = 1;            //The Modifier for the attack range of the currently selected weapon

        bool WeaponChanged = false;         //Whether the Player Has Changed Weapons Recently

        Vector3 baseballBatPosOffset = new Vector3(-9.375f, 6.254f, 39.84689f);    //Offset of the bat relative to the hand
        float AxeScale = 0.009f;                                                    //Scale of the axe model
        Vector3 AxeRotation = new Vector3(0.2492296f, -0.11722f, -1.35915f);        //Rotation of the axe model

        Texture2D PlayerImageMask;      //The white version of the player image used to render but keep it still mostly visible
        byte PlayerPoopOverlayAlpha = 0;

        float Dist;                         //Distance between monkey and player
        float DesiredPlayerRotation;        //How Much the Player should Rotate
        bool Moving;                        //Whether the player is moving

        float AngleDist = 0;                //How Much the player is turning to the left or right

        float ClosestMonkeyDistance;        //Distance to the closest monkey from the player

        Texture2D MonkeyOnBack;             //Image Of the monkey On the back of the player
        Texture2D MonkeyOnBack2;            //Image of the second Monkey On the back of the player
        Vector2 DesiredMonkeyDirection;     //The direction the monkey wants to go
        int MonkeyIndex = 0;                //The index of the monkey on the player's back
        bool MonkeyOnPlayer = false;        //Whether the monkey is on the player

        /// <summary>
        /// Counts down from MonkeyCloseCountValue, so the closeness effect waits 90 updates.
        /// </summary>
        int MonkeyCloseCount = 90;          //Timer used to delay the effect of being close to the player
        int MonkeyCloseCountValue = 90;     //How full the above timer is to begin with

        int MonkeyOnPlayerCount = 0;        //Value used to determine how often the monkey should jump on the player

        int TimesXPressed;                  //How many times teh X button has been pressed to get the monke off the back

        int LoseHPCount = 0;                //Value used to add time to the damage given when the monkey is on the back of the player
        int MonkeyOnBackCount = 0;          //Value used to determine how long the monkey should be on the back of the player
        /// <summary>
        /// A zero TimeSpan kept for resetting timers.
        /// </summary>
        TimeSpan Zero = new TimeSpan(0);    //Used To reset timer values

        Texture2D UpgradeSprites;           //Texture Containing all the upgrade Sprite
        /// <summary>
        /// Health and money upgrades are stacked 100 x 100 cells, drawn around their 50, 50 center.
        /// </summary>
        Rectangle HealthRectangle = new Rectangle(0, 0, 100, 100);  //The Health Upgrade Sprite Location
        Rectangle MoneyRectangle = new Rectangle(0, 100, 100, 100); //The Money Upgrade Sprite Location
        Vector2 UpgradeOrigin = new Vector2(50, 50);                //Origin to use when rendering the upgrades
        List<UpgradeItem> Upgrades = new List<UpgradeItem>();         //List Of Upgrades to render
        int UpgradeCount = 100;             //Timer Used To Determine how long to wait before updating the upgrades

        #region Music Code
        bool MediaPlayerFading = false;     //Whether the media player is currently fading
        bool SongChanged = false;           //Whether the Song has just recently changed
        Song NextSongToPlay;                //The Next Song To Play
        #endregion

        /// <summary>
        /// Updates to show the win or lose screen before moving on.
        /// </summary>
        int EndGameCount = 100;             //Count used to determine how long to show the win or lose screen
        Color HUDColor = new Color(196, 30, 31);    //The highlight color of the hud, if you change it make sure it goes with the rest of the HUD and its textures
        GameState TransitionNextState;      //What is the next game state
        Texture2D TransitionTexture;        //the Transition texture
        SoundEffect TransitionUp;           //Transition Sound up
        SoundEffect TransitionDown;         //Transition sound down

        /// <summary>
        /// Gives a short wait after pausing so the pause does not toggle back at once.
        /// </summary>
        int PauseCount = 0;                 //Used for a small wait after pausing so paue doesn't toggle too fast
        PauseState currentPauseState = PauseState.HowToPlay;    //What is the current pause state

        bool UsedSledge = false;            //Whether the player used the sledgehammer or not. for the achievements
        bool PlayGameFirstRun = false;      //Whether the player is playing for the first time

        bool Roatated = false;              //Whether the player has Rotated the player at all, for the achievements
        bool Moved = false;                 //Whether the player has moved the player at all, for the achievement

        float ShieldStrength = 100;         //Strength of the shield
        bool ShieldActive;                  //Whether the shield is active
        Texture2D Shield;                   //Shield Sprite
        BetMenuState CurrentBetMenuState;   //The current state of the bet menu
        Texture2D BetTableBackground;       //Background For the 4 player(Far away) version of the bet table background
        Texture2D PoBetTableBackground;     //Background For the closer version of the background, used for 2 player and 3 player game.
        Texture2D BetBoxBackground;         //Background of the Betting bar
        Texture2D MovingNumbers;            //Texture the numbers use to Roll up and down
        Texture2D BuyNotification;          //Texture Notifying The Player Of a purchase

        Vector2 ShieldOrigin = new Vector2(100, 100);   //The Origin to rotate and draw the shield around

        /// <summary>
        /// Holds the bet information the bet menu works with.
        /// </summary>
        List<BetInfo> BettingInfo = new List<BetInfo>();      //Information for the 4 player, will be vector of ints once 2 player and 3 player are functional

        int PlayerBet = 10;             //Players current Bet, not in use
        /// <summary>
        /// Kept as long so large winnings do not overflow; bets are capped by MaxBet.
        /// </summary>
        long PlayerTotalMoney = 500;         //Players total money
        string PlayerName = "Guest";  // Player name
        string PlayerStuffString = "";  //Text describing the player's items
        Color playerBetColor = Color.Green;     //Player Bet Information's Color
        Color playerMoneyColor = Color.LightYellow; //players Money information's Color
        Vector2 playerBetPos = new Vector2(600, 430);   //Player Bet Information's Location
        Vector2 playerMoneyPos = new Vector2(600, 470); //Players Money Information's Location

        /// <summary>
        /// The bet changes by this amount per step while a bumper is held. BetTimer, reset to
        /// BetTimerValue, paces the steps.
        /// </summary>
        int BettingInterval = 10;       //The bet changing interval count for each press of the left or rght bumpers
        int BetTimer = 0;               //Bet count for the above interval count
        int BetTimerValue = 5;          //What to reset the bet timer back to
        int SelectedBet = 0;            //Index of the Currently Selected bet

        int MaxBet = 5000;              //What the maximum bet is

        Vector2 MovingNumberPos = Vector2.Zero; //The position of the rolling numbers currently only x is used
        int ShowBuyNotification = 0;    //Count of the notification to show and when to remove it

        Vector3 AvatarNumMonkeyPos = new Vector3(1.03066f, 0, -0.6396f);   //Position of the avatar on the bet menu
        float AvatarNumMonkeysScale = 0.627989f;                            //Scale of the avatar on the bet menu
        Vector2 PayoutMoneyPosition = new Vector2(790, 430);                //Location of the payout information

        Texture2D TopMonkeyJawTexture;      //top monkey jaw
        Texture2D BottomMonkeyJawTexture;   //bottom monkey jaw
        Texture2D MonkeyFace;               //Monkey face image
        Vector2 TopJawPosition = new Vector2(0, 0);         //Position of the top monkey jaw
        Vector2 BottomJawPosition = new Vector2(0, 0);      //Postion of the bottom monkey jaw

        bool JawsClosing = false;       //If the jaws are closing or closed
        bool JawsActive = false;        //Whether the jaws are active or not
        /// <summary>
        /// The jaws start off screen and close at different speeds, 10 and 14 per update.
        /// </summary>
        Vector2 TopJawStartPos = new Vector2(0, -170);      //Top jaw initialze position, its offscreen
        Vector2 BottomJawStartPos = new Vector2(0, 250);    //Bottom jaw initialize position, its offscreen

        float TopJawSpeed = 10;         //Top Jaws closing speed
        float BottomJawSpeed = 14;      //Bottom jaws closing speed

        List<StoreMenuOption> StoreOptions = new List<StoreMenuOption>();             //List of options in the store

        int StoreSelectedIndex = 0;                     //Index of Selected Object
        float StoreRotation = 0;                        //Rotation of the store view
        Rectangle BlackSuitRectange = new Rectangle(0, 0, 300, 300);    //Black suit rectangle relative to the avatar blank image
        Rectangle MaceRectange = new Rectangle(300, 0, 300, 300);       //Mace rectangle relative to the avatar blank image
        Rectangle RedSuitRectangle = new Rectangle(600, 0, 300, 300);   //Red suit rectangle relative to the avatar blank image
        Rectangle AxeRectangle = new Rectangle(0, 300, 300, 300);       //Axe rectangle relative to the avatar blank image
        Rectangle GreySuitRectangle = new Rectangle(300, 300, 300, 300);//Grey suit rectangle relative to the avatar blank image
        Rectangle LightSaberRectangle = new Rectangle(600, 300, 300, 300);  //Lightsaber rectangle relative to the avatar blank image
        Rectangle CricketRectangle = new Rectangle(300, 600, 300, 300); //cricket bat rectangle relative to the avatar blank image
        Rectangle MalletRectangle = new Rectangle(0, 600, 300, 300);    //Mallet rectangle relative to the avatar blank image
        /// <summary>
        /// Every store item is drawn into this same 300 x 300 rectangle. Its source is one of the
        /// 300 x 300 cells above, laid out three across.
        /// </summary>
        Rectangle StoreItemDestRectangle = new Rectangle(500, 225, 300, 300);   //Destination rectangle for all store items

        Texture2D StoreBackround;           //Store background image
        Texture2D StoreItemSpriteSheet;     //All items on 1 spritesheet
        Texture2D StoreIndividualItemSpriteSheet;   //Hilight images for the individual items

        SoundEffect PurchaseSound;          //Player purchase sound
        SoundEffect CantPurchaseSound;      //Player can't purchase sound

        float MenuVolume = 1;               //Volume of the menues

        Texture2D ATexture;                 //A Button sprite from spritesheet
        /// <summary>
        /// Purchases have to be added in the right order, since the list order decides what is
        /// rendered.
        /// </summary>
        List<Weapons> WeaponsEnabled = new List<Weapons>();       //This is how the game will determine what to render to the user
                                            //Only Works if All Purchased Items Are Applied in the correct order
        int WeaponIndex = 0;                //index of the currently playing animation

        int Trials = 0;                     //Whether or not the player is playing the trial demo from the marketplace

        Texture2D StuffSpriteSheet;         //X, Left, and right trigger Prompt buttonsprites
        Texture2D ButtonSpriteSheet;        //All the other ps3 and Xbox360 buttons or functions that are currently been implemented like the xbox battery
        float YitemSpin = 0;                //The spin of where the items spin
        float ZitemSpin = MathHelper.PiOver2;   //The second spin of where the items spin

        Vector3 StoreSpinningItemLocation = new Vector3(-1.53f, 0.05f, -0.206f);    //Location of store items that spin
        List<ButtonAnimation> ButtonAnimations = new List<ButtonAnimation>();             //list of animated shooting Buttons
      
        Texture2D AngerMeterBackground;     //Texture of what all angermeters look like
        Texture2D AngerMeterTrialBackground;    //Texture of how the angermeters look when they are drawn in the trial mode
        Texture2D AngerArrow;               //The arrow of the angermeters
        Texture2D LincolnJaw;               //Patriotic jaws Why not?
        private float ArrowRotation = 0;    //Rotation of the Current Angermeters arrow

        Boolean AngerMeterFirstRun = true;  //Whether the angermeter is showing for the first time
        int AngerLevel = 0;                 //How angry the monkeys are and therefore how many there will be to fight

        Random RockRand = new Random();     //Random Number generator for when the anger meter is activated

        /// <summary>
        /// Runs LoadEverythingElse so loading overlaps the intro screen.
        /// </summary>
        ManagedThread IntroThread = new ManagedThread(3);   //Used to thread the loading of different content in the game while showing the inro [screen]

        ManagedThread AvatarAnimationThread = new ManagedThread(3); //Used to thread the avatar animations

        #region Intro Code
        int poopthrowcount = 0;                     //Count used to throw poop early into the intro, so if someone watches the trial first they sort of know whats up
        int StartCount = 0;                         //Used for how long the intro screen should wait before loading the main menu
        Texture2D IntroScreen;                      //Texture of the starting Icon
        Monkey introMonkey;                         //Monkey For the intro scene
        Texture2D PressStart;                       //Press start button Graphic
        Texture2D Loading;                          //Loading Screen Graphic
        Texture2D MenuBackground;                   //Menu background Graphic, Current Alpha Don't use
        SoundEffect MenuClick;                      //Sound when button clicked
        SoundEffect MenuSelect;                     //Sound when button selected
        #endregion

        #region Main Menu Code
        List<MenuOption> MainMenuOptions = new List<MenuOption>();       //Main Menu Buttons
        int MainMenuSelectedIndex = 0;          //Index of the currnet main menu option
        bool ExitMode = false;                  //Whether the player is quitting
        bool find2Player = false;               //I found another player. For when you would like to play 2 player.
        bool MainMenuFirstRun = true;           //If its the first time the main menu as been seen

        int updateLeaderboardCount = 200;

        Color MainMenuColor = new Color(196, 85, 60); //Color of unselected options
        Color MainMenuSelectedColor = Color.White;      //Color of selected options

        Texture2D QuitScreenTrial;              //Quit Screen for the trial version
        Texture2D QuitScreen;                   //Quit Screen for the download version 

        SpriteFont spriteFont;                  //What sprite font to use, its not really evident
        Texture2D MainMenuTrial;                //For loading the trial version of the menu
        Texture2D ResetMenuTexture;             //Reset menu image
        Texture2D SignInNotification;           //Sign in notification image
        Texture2D CreditsScreen;                //Credits screen image

        bool TellingAFriend = false;                //If the player is telling somone about the game
        int TellAFriendCount = 0;                   //How long to show the notification for
        int friendsTold = 0;                        //How many friends the player has told (will be per session)

        bool DisplaySignInNotification = false;     //Whether to display the signin notification
        int signInCount = 120;      //How long to display the signin notification
        

        #endregion

        #region Transition Variables
        bool TransitionActive = false;      //Whether transition is in play
        /// <summary>
        /// -1280 equals the back buffer width, so the transition starts one screen to the left.
        /// </summary>
        float TransitionX = -1280;          //The x value of where the transition is, 0 is where the camera starts as well as all transitions
        float TransitionZoom = 0;           //How far away the transition is, used for the store only
        float TransitionRotation;           //Rotation of the transition
        #endregion

        BetMenuState NextState;                    //What is the next bet menu state to come

        #region Avatar Variables and collections
        AvatarRenderer MenuavatarRenderer;      //Main Menu Player
        List<AvatarRenderer> StandAvatars;      //AvatarRenderers of the people that are going to Stand but are not playing
        List<AvatarAnimation> StandAnimations;  //Animations of the standing avatars
        bool AnimationsUpdated;                 //Whether the stand animations have been updated
        bool ReloadAvatar;                      //Whether the avatar needs to be reloaded
        AvatarRenderer avatarRenderer;          //The avatarrenderer of the player
        AvatarDescription RandomDiscription;    //Description used for a random avatar
        List<Matrix> avatarBoneTransforms;      //The List of matrices that you can set the bone transforms to. Combined with the animation transform using %*%
        List<Matrix> avatarWorldTransforms;     //World transforms of the avatar bones
        List<Matrix> avatarLocalTransforms;     //Local transforms of the avatar bones
        List<Matrix> bonesWorldSpace;           //Bone transforms in world space

        AvatarAnimation Happy;                  //Happy animation from xna
        AvatarAnimation currentAnimation;       //Current Animtion of the renderer, for standing avatars
        AvatarAnimation MonkeyOnPlayerAnimation;    //The current animation when the monkey is on the back of the player
    
        
        CustomAvatarAnimationData animationData;    //The data of the Animation, Holds all the transforms of every bone over time
        AvatarExpression Expression;                //The expressions taht are passed to the vatarrenderer for different faces
        AvatarExpression CurrentMenuExpression;     //The current expression for the main menu character

        List<int> LegBones;                 //List of bones that are used when the avatar is strafing left or right
        List<int> avatarBoneChain = new List<int>();          //The chain of bones used to rotate an object around the player
        int avatarChainIndex = 1;           //The index of the bone to rotate the player around

        CustomAvatarAnimationPlayer RunningAnimation;                  //The animation to play when running
        CustomAvatarAnimationPlayer StrafingAnimation;                  //The Strafing Animation
        AvatarAnimation StandingAnimation;                          //The Standing animation otherwise known as the standing animation
        CustomAvatarAnimationPlayer SwingingAnimation;                 //The player Animation when the player used the weapon

        bool RunningActive;                                 //Whether the player is running or Strafing
        bool Strafing = false;                              //Whether the player is strafing

        Vector3 AvatarMainMenuPosition = new Vector3(1.83557f, 0, 0.23877f);        //Position of the main menu avatar
        Vector3 AvatarWinLosePosition = new Vector3(-0.7098f, 0, -0.41082f);        //Position of the win or lose avatar
        Vector3 AvatarStorePosition = new Vector3(0, 0, -.7766f);                   //Position of the store avatar
        Vector3 AvatarPosition = new Vector3(0, 0, 0);                              //Position of the player. Only z is used because Except for distance self to monkeys all actions take place in a 2d space
        Vector3 AvatarHandPosition = Vector3.Zero;                                  //Position of the Hand of the player used in the Emote section

        float AvatarMainMenuScale = 0.88164f;                       //Scale of the main menu avatar
        float WinLoseAvatarScale = 0.8391851f;                     //Scale of the win or lose avatar
        float AvatarStandOffsetFactor = 3f;                         //How much to zoom the avatars out so they are easier to see
        float XAvatarOffsetFactor = 7.6f;                           //Horizontal factor to convert screen space to avatar space
        float YAvatarOffsetFactor = 4.5f;                           //Vertical factor to convert screen space to avatar space

        bool isAvatarInitialized = false;                           //Whether the avatar is initialized

        /// <summary>
        /// 220000 ticks is 22 ms per step for the stand animations.
        /// </summary>
        TimeSpan StandTimeSpan = new TimeSpan(220000);              //Time step for the standing avatar animations
        int AnimationIndex = 0;                                     //Index of the standing avatar being animated
        int NumSignedInGamers = 0;                                  //How many gamers are signed in
        #endregion

        #region Dev Variables

        bool Cheating = false;                      //Dev Variable, Not really cheating
        /// <summary>
        /// Fixed size of 50; NumLocalScores and NumGlobalScores give how many entries are filled.
        /// </summary>
        Highscore[] LocalScores = new Highscore[50];    //Local Highscores, local is nor really nessessary anymore
        bool LocalInfoFound = false;                    //Whether they have found infoformation on the local highscore device

        /// <summary>
        /// Also 50 entries; entries past NumGlobalScores are not filled.
        /// </summary>
        Highscore[] GlobalScores = new Highscore[50];   //Global Highscores, the global highscores is what displays to the user on sign online
        int NumGlobalScores = 0;                        //How Many global highscores have been found
        int NumLocalScores = 0;                         //How Many local highscores been found, not really needed anymore

        #endregion

        #region Blood and Parts Code

        List<MonkeyPartSplatter.BodyPartExplosion> PartExplosions = new List<BodyPartExplosion>();

        Texture2D BloodTrailsprite;                         //The texture of the Blood trail for the player sword

        BloodTrailObject BloodTrail;                        //The trail for the player
        Texture2D MonkeyBloodTrailsprite;                   //Texture of the monkey blood trail
        #endregion

        float currentVib;
        float OOpitch;
        int minusVal;
        SoundEffectInstance OOinst;
        SoundEffect OO;
        
        Matrix view, projection;

        List<Monkey> Monkeys = new List<Monkey>();               //List containing all monkeys
        int WorldEdgeOffset = 30;           //Changeable variable used to keep monkey from going out of bounds
        int TrainingTimer = 0;              //how long they have to get infront of the monkey on the player after being prompted during training

        int DesiredMonkeyCount;             //So eventually you can change how many monkeys you want on the field at once
        
        Model ShieldModel;                  //The activdae shield model
        
        int ShieldCount = 0;                //How long to show the activated sheild model before switching back to the other model

        float ShieldRotation = 0;           //How much the shield should rotate per update
        Vector3 ShieldPosition = new Vector3(0, 104.9f, 0); //For the future when the shield may be used as an attack
        float ShieldRotationSpeed = .5f;    //The speed at which to rotate the shield

        float cameraRadius = 5;             //Changeable Dev value used to see the scene from different angles

        public CustomAvatarAnimationSampleGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // 1280 x 800 matches the size given to ScreenAdjuster and the 800 used to scale the
            // stand avatar depth; change them together.
            graphics.PreferredBackBufferHeight = 800;
            graphics.PreferredBackBufferWidth = 1280;
            Content.RootDirectory = "Content";

            // Added as a component so gamer services are updated each frame; sign-in and profile
            // calls depend on it.
            GamerServices = new GamerServicesComponent(this);
            Components.Add(GamerServices);
        }

        protected override void Initialize()
        {
            // Added before base.Initialize so it is initialized with the other components.
            // HighscoreComponent.Global is then used in Update and by the screen adjuster save.
            HighscoreComponent highscores = new HighscoreComponent(this, null, "High Stakes Monkey Fight");
            Components.Add(highscores);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            LoadIntro();
            // Only the intro is loaded on the calling thread so it can show at once; the rest
            // loads on IntroThread and EverythingLoaded is set when it finishes.
            IntroThread.AddTask(new ThreadTask(new ThreadTaskDelegate(LoadEverythingElse)));
        }

        //Loads the rest of the content while the intro is showing
        void LoadEverythingElse()
        {
            // Later loaders may use assets from earlier ones, so keep this order unless the
            // dependencies are checked.
            LoadSoundEffects();
            LoadActualGame();
            LoadMenu();
            LoadResetMenu();
            LoadCredits();
            LoadBetMenu();
            LoadButtonAnimations();
            LoadStore();
            LoadTransition();
            // Set last, after every loader has returned, so code that checks this flag can use all
            // content. A loader that throws leaves it false.
            EverythingLoaded = true;
        }

        protected override void UnloadContent()
        {
        }

        //True only on the update the button was pressed
        bool CheckInput(Buttons Button)
        {
            return GS.IsButtonDown(Button) && LGS.IsButtonUp(Button);
        }

        //True only on the update the key was pressed
        bool CheckInput(Keys Key)
        {
            return KS.IsKeyDown(Key) && LKS.IsKeyUp(Key);
        }

        void ProcessInput()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // The previous states must be copied before the new ones are read, or CheckInput would
            // compare a state with itself and never report a press.
            LKS = KS;
            KS = Keyboard.GetState();
            LGS = GS;
            GS = GamePad.GetState(firstPlayerIndex);

            // The second pad is only polled in multiplayer, so GS2 and LGS2 keep their old values
            // at other times and must not be relied on outside multiplayer.
            if (MultiPlayer)
            {
                LGS2 = GS2;
                GS2 = GamePad.GetState(secondPlayerIndex);
            }

            // States guarded by TransitionActive take no input while a transition plays, so one
            // press cannot start a second transition. Reset, Store, ScreenTester and Credits
            // update even during a transition.
            switch (CurrentGameState)
            {
                case GameState.Intro:
                    if (!TransitionActive)
                        UpdateIntro();
                    break;
                case GameState.Menu:
                    if (!TransitionActive)
                        UpdateMenu(gameTime);
                    break;
                case GameState.Reset:
                    UpdateResetMenu();
                    break;
                case GameState.AngerMeter:
                    if (!TransitionActive)
                        UpdateBetMenu(gameTime);
                    break;
                case GameState.Store:
                    UpdateStore(gameTime);
                    break;
                case GameState.ScreenTester:
                    UpdateScreenTester();
                    break;
                case GameState.Credits:
                    UpdateCredits();
                    break;
                case GameState.Game:
                    if (!TransitionActive)
                        UpdateActualGame(gameTime);
                    break;
            }

            // The transition runs after the state update, so a transition started this update
            // advances in the same update.
            if (TransitionActive)
                UpdateTransition(gameTime);

            // These run in every state, so sign-out handling and highscore syncing go on in menus
            // as well as during play.
            UpdateMediaPlayer();
            DetermineIfSomeoneSignedOut();
            HighscoreComponent.Global.Update(gameTime);

            base.Update(gameTime);
        }

        void LoadScreenTester()
        {
            // Uses the same 1280 x 800 size as the back buffer.
            ScreenTester = new ScreenAdjuster(1280, 800);
            ScreenAdjusterOverlay = Content.Load<Texture2D>("ScreenAdjusterOverlay");
            Texture2D adjustOverlay = Content.Load<Texture2D>("AdjustOverlay");
            ScreenTester.Load(ref adjustOverlay);
        }

        void UpdateScreenTester()
        {
            // Stick and D-pad directions are polled every update while held, so the size keeps
            // changing for as long as they are held; keyboard arrows use CheckInput and change it
            // only once per press. The 0.1 threshold ignores small stick drift.
            if (GS.ThumbSticks.Left.Y > 0.1f ||
                    GS.ThumbSticks.Right.Y > 0.1f ||
                    GS.IsButtonDown(Buttons.DPadUp) ||
                    CheckInput(Keys.Up))
            {
                ScreenTester.EnlargeY();
            }
            if (GS.ThumbSticks.Left.Y < -0.1f ||
                    GS.ThumbSticks.Right.Y < -0.1f ||
                    GS.IsButtonDown(Buttons.DPadDown) ||
                    CheckInput(Keys.Down))
            {
                ScreenTester.ShrinkY();
            }
            // Pushing right or pressing the left D-pad enlarges X, and the opposite inputs shrink
            // it; keep the stick and D-pad pairings as they are if the mapping is changed.
            if (GS.ThumbSticks.Left.X > 0.1f ||
                    GS.ThumbSticks.Right.X > 0.1f ||
                    GS.IsButtonDown(Buttons.DPadLeft) ||
                    CheckInput(Keys.Left))
            {
                ScreenTester.EnlargeX();
            }
            if (GS.ThumbSticks.Left.X < -0.1f ||
                    GS.ThumbSticks.Right.X < -0.1f ||
                    GS.IsButtonDown(Buttons.DPadRight) ||
                    CheckInput(Keys.Right))
            {
                ScreenTester.ShrinkX();
            }
            if (CheckInput(Buttons.X) || CheckInput(Keys.X))
            {
                ScreenTester.ResetAdjuster();
            }
            if (CheckInput(Buttons.A) || CheckInput(Keys.Enter))
            {
                ActivateTransition(GameState.Menu);
                // Saved before the stand avatars are moved, using the storage held by the global
                // highscore component, so that component has to be set up before the adjuster is
                // confirmed.
                SaveAdjuster(HighscoreComponent.Global.storage_);
                // The Z written here is also stored into AvatarPosition as a side effect of the
                // argument. It maps the adjusted top edge to stand depth: with UpLeft.Y at 40 of
                // 800, (0.05 - 0.5) * 3 = -1.35, negated to 1.35; at 400 it would be 0.
                ChangeStandAvatarsPos(new Vector3(3, 0, AvatarPosition.Z = -((ScreenTester.UpLeft.Y / 800f - .5f) * AvatarStandOffsetFactor)));
            }
            if (CheckInput(Buttons.B) || CheckInput(Buttons.Back) || CheckInput(Keys.B))
            {
                ActivateTransition(GameState.Menu);
                ScreenTester.FullReset();
            }
        }
    }
}
