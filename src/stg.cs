/*
 * Runs the game loop from one XNA Game subclass whose static fields are shared by the managers,
 * the drawing components and the worker threads. The constructor registers particle, lens-flare,
 * sprite, bloom, UI and debug-menu components, and their DrawOrder values set the layering.
 * LoadContent builds render targets, fonts, textures, number-to-text tables, default save data and
 * a grid of lighting presets indexed by stage and sector. Update reads input and runs the blocks
 * for the current gamemode; in play it steps the world, hands bullet and item instance updates to
 * spinning worker threads through flag handshakes, and waits until both flags clear. Draw fills
 * the tone, tsunami, distortion and reflection targets, then draws the scene, sky, sparks and text
 * to the back buffer, and the components draw after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XSIXNARuntime;
using DebugSample;

namespace _3DSTG
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class stg : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Length of the global ranking tables: the global char caches, the saved global score
        /// arrays and the received arrays are all allocated with it in LoadContent, so changing it
        /// resizes them together.
        /// </summary>
        public const int MAXGLOBALRANKING=1000;
        public const int MAXPACKET=1000;
        /// <summary>
        /// Back buffer size requested in the constructor and the size of the main, distortion and
        /// tsunami render targets. Initialize divides the two to get AspectRatio, 1280 / 720 ≈
        /// 1.778.
        /// </summary>
        public const int DISPLAYWIDTH = 1280;
        public const int DISPLAYHEIGHT = 720;
        public const int MAXBULLET=2048;
        public const int MAXENEMY=150;
        public const int MAXSHOT=70;
        public const int MAXITEM = 15;
        /// <summary>
        /// Each spark is one line segment, so sparksvertices holds MAXSPARKS × 2 = 8192 vertices
        /// and Draw passes MAXSPARKS as the line count.
        /// </summary>
        public const int MAXSPARKS = 4096;
        public const int MAXPOLYLINEVERTICES = 270;
        /// <summary>
        /// Number of efm.distortion slots that Draw scans when drawing and aging distortion
        /// effects.
        /// </summary>
        public const int MAXDISTORTION = 100;
        public const int MAXPARTICLE2D = 1024;


        /// <summary>
        /// Copied into saveData.savedataversion when LoadContent builds the default save data.
        /// </summary>
        public static int gameversion = 100;

        /// <summary>
        /// When true, DrawWithShadowMap skips the instanced bullet and item passes and Draw skips
        /// the spark lines.
        /// </summary>
        public static bool NVS = false;
        /// <summary>
        /// Turns on the visible mouse, mouse polling, zero default vibration, the multithread
        /// toggle, debug key handling in menu modes, debug text and light-ball drawing, and the
        /// help text. It also keeps the pause bloom override from applying.
        /// </summary>
        public static bool DEBUGMODE = false;
        public static bool debuginfo = false;
        /// <summary>
        /// Update syncs the window's fullscreen state to the fullscreen flag only when this is set.
        /// It also keeps the RANKING network step in Update from running.
        /// </summary>
        public static bool PC = false;
        public static bool fullscreen = false;
        public static bool multiwindowmode = false;
        public static bool forcesignin = true;

        /// <summary>
        /// Handshake flag shared by bulletthread, idlethread and networkthread. The main thread
        /// sets it to 1 to release one frame of work, and the worker sets it back to 0 when done.
        /// </summary>
        public static int threadcnt = 0;
        /// <summary>
        /// Same handshake as threadcnt but read only by itemthread, so item and bullet work can be
        /// released together and waited on separately.
        /// </summary>
        public static int threadcntitem = 0;
        /// <summary>
        /// Set to 1 before savethread starts; savethread runs its save only if it reads 1.
        /// </summary>
        public static int threadcntsave = 0;
        /// <summary>
        /// Worker loops keep spinning while this is true, and clearing it ends them. initialize()
        /// sets it true; the DEBUGMODE pad test and the exit path can clear it.
        /// </summary>
        public static bool multithread = true;
        /// <summary>
        /// Set once worker threads are started so Update does not start more. A worker sets it back
        /// to false when its loop ends, which lets Update start fresh workers if multithread turns
        /// on again.
        /// </summary>
        public static bool multithreadrun = false;
        /// <summary>
        /// Marks a save thread in flight. savethread clears it when it returns, and Update starts
        /// no second save thread until then.
        /// </summary>
        public static bool multithreadrunsave = false;

        public static bool servermode = false;
        /// <summary>
        /// Counts down once per Update while in RANKING and stops at 0.
        /// </summary>
        public static int servercnt = 0;
        /// <summary>
        /// Set by the first Escape press or UI exit request; the next such request exits the game.
        /// </summary>
        static bool endgameflag = false;

        public static bool networkflag = false;
        public static bool exchange=true;
        public static bool globalrankingsortflag = false;
        public static bool rankingtochar = false;
        public static int rankinpositionshortlocal = 10000;
        public static int rankinpositioninfinitelocal = 10000;

        /// <summary>
        /// When set before LoadContent runs, LoadContent loads the late sound and background assets
        /// at once and starts straight in INGAME; gotoinfinite additionally picks ENDLESS.
        /// </summary>
        private bool gotoingame;
        private bool gotoinfinite;

        public static bool getfriendflag=false;
        public static int friendcount=0;
        public static string[] friendgamertag;

        /// <summary>
        /// Capacity of gameObjects and of its instance vertex buffer; CreateGameObjects ignores
        /// requests once gameObjectCount reaches it.
        /// </summary>
        public const int InitialGameObjectCount = 0;
        public const int MaxGameObjectCount = 12288;
        
        /// <summary>
        /// Capacity of gameObjects_item and instanceVB_item, enforced the same way by
        /// CreateGameObjects_item.
        /// </summary>
        public const int InitialGameObjectCount_item = 0;
        public const int MaxGameObjectCount_item = 1024;


        public static bool japanese = true;
        /// <summary>
        /// Read once by the static initializer, so a session that runs past midnight keeps the day
        /// it started with. LoadContent compares it with valentineday to pick the item model.
        /// </summary>
        public static int day = DateTime.Now.DayOfYear;
        public static int valentineday = 45;

        GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        public static ContentManager content;

        /// <summary>
        /// The pad whose state Update reads and which receives the vibration.
        /// </summary>
        public static PlayerIndex controllingPlayer = PlayerIndex.One;

        public static bool storagedevicelostmsgflag = false;

        /// <summary>
        /// While this is set in PRETITLE, Update calls network.checksigninpretitle each frame.
        /// </summary>
        public static bool check_signin=false;
        /// <summary>
        /// While this is set, Update calls storage.LoadGameDataPre each frame.
        /// </summary>
        public static bool check_storage=false;

        /// <summary>
        /// Status of the debug-menu save. Update acts when it equals "debugmenusave" and the
        /// selector has finished, then sets it to "saved" or "error", which stops the polling.
        /// </summary>
        public static string dataStatus = "";

        /// <summary>
        /// Async handle that Update reads only while dataStatus is "debugmenusave"; it is passed to
        /// Guide.EndShowStorageDeviceSelector once IsCompleted is true.
        /// </summary>
        public static IAsyncResult result;

        /// <summary>
        /// Device returned by the storage selector; the debug-menu save goes ahead only when it is
        /// non-null and connected.
        /// </summary>
        public static StorageDevice storageDevice;
        public static SignedInGamer gamer;

        /// <summary>
        /// Settings, scores and progress, filled with defaults in LoadContent. Its arrays are
        /// references, so copies of the struct share them.
        /// </summary>
        public static SaveData saveData;

        /// <summary>
        /// Request flag. Update starts savethread when it is set and no save is in flight, and
        /// clears it once the thread is launched.
        /// </summary>
        public static bool saveflag = false;

        /// <summary>
        /// Frames left for the storage message: set to 60 when a save starts and decremented once
        /// per Update down to 0.
        /// </summary>
        public static int storagemessagecnt=0;

        /// <summary>
        /// Per-row char arrays for the 10 local rows; LoadContent allocates the outer arrays.
        /// </summary>
        public static char[][] chr_hiscore;
        public static char[][] chr_scorename;
        public static char[][] chr_scoreinfo;

        /// <summary>
        /// Same per-row caches for the 10-row _end local table.
        /// </summary>
        public static char[][] chr_hiscore_end;
        public static char[][] chr_scorename_end;
        public static char[][] chr_scoreinfo_end;

        /// <summary>
        /// Global caches have MAXGLOBALRANKING rows, for the plain and _end global tables.
        /// </summary>
        public static char[][] chr_globalhiscore;
        public static char[][] chr_globalscorename;
        public static char[][] chr_globalscoreinfo;

        public static char[][] chr_globalhiscore_end;
        public static char[][] chr_globalscorename_end;
        public static char[][] chr_globalscoreinfo_end;

        /// <summary>
        /// Number text tables built in LoadContent. chr_number holds 0 to 10000 zero-padded to four
        /// digits, chr_number2 holds 0 to 1000 unpadded, and chr_multi holds "x0" to "x1609".
        /// </summary>
        public static char[][] chr_number;
        public static char[][] chr_number2;
        public static char[][] chr_multi;

        public static int versionreceive;
        /// <summary>
        /// Receive buffers of MAXGLOBALRANKING entries each, allocated in LoadContent for the plain
        /// and _end global tables.
        /// </summary>
        public static int[] hiscorereceive;
        public static string[] scorenamereceive;
        public static string[] scoreinforeceive;
        public static int[] hiscorereceive_end;
        public static string[] scorenamereceive_end;
        public static string[] scoreinforeceive_end;

        /// <summary>
        /// Run records reset to 0 in LoadContent; initialize() zeroes the bullet and hyper counts
        /// again before each run.
        /// </summary>
        public static int maxbulletdestroyon1play;
        public static int maxbulletdestroyon1laser;
        public static int maxhyperuseon1play;

        public static ArrayList scorearraylist = new ArrayList();
        public static List<Scoredata> scorelist = new List<Scoredata>();
        public static List<Scoredata> scorelist_short_local = new List<Scoredata>();
        public static List<Scoredata> scorelist_short_global = new List<Scoredata>();
        public static List<Scoredata> scorelist_infinite_local = new List<Scoredata>();
        public static List<Scoredata> scorelist_infinite_global = new List<Scoredata>();

        /// <summary>
        /// Selects which blocks of Update run. Draw renders the 3D scene only for INGAME, TITLE,
        /// PRETITLE, OPTION, RANKING, GALLERY, CREDIT and HOWTOPLAY; in the other modes only the
        /// components draw.
        /// </summary>
        public enum GAMEMODE
        {
            DEVLOGO,
            PRETITLE,
            TITLE,
            SHIPSELECT,
            INGAME,
            GAMEOVER,
            RANKING,
            ENDING,
            GALLERY,
            PLAYREPORT,
            JISSEKI,
            HOWTOPLAY,
            CREDIT,
            OPTION,
        }

        /// <summary>
        /// ARCADE and ENDLESS pick the stage step, the playtime counter and the worker collection
        /// rules in Update; ENDLESS also draws the instanced bullets in wireframe.
        /// </summary>
        public enum GAMETYPE
        {
            ARCADE,
            ENDLESS,
            MAX,
        }

        private enum ParticleState
        {
            Explosions,
            SmokePlume,
            RingOfFire,
        }


        /// <summary>
        /// Row count of dbd.dbd, covering ROTSTAGE values 0 through 10. setbloomdata indexes rows
        /// with (int)currentstagerot.
        /// </summary>
        public static int MAXSTAGE = 11;
        /// <summary>
        /// Column count of each dbd.dbd row; setbloomdata indexes columns with gsys.wavesector.
        /// </summary>
        public static int MAXSECTOR = 6;
        /// <summary>
        /// dbd.mat has MAXMATERIAL1 rows of MAXMATERIAL2 entries, 50 × 1.
        /// </summary>
        public static int MAXMATERIAL1 = 50;
        public static int MAXMATERIAL2 = 1;

        /// <summary>
        /// Serializable block of persistent settings, scores and flags. LoadContent writes its
        /// defaults, and copies of this struct share its array fields.
        /// </summary>
        [Serializable]
        public struct SaveData
        {
            public int[] hiscore;
            public string[] scorename;
            public string[] scoreinfo;
            public int[] hiscore_end;
            public string[] scorename_end;
            public string[] scoreinfo_end;
            public int[] globalhiscore;
            public string[] globalscorename;
            public string[] globalscoreinfo;
            public int[] globalhiscore_end;
            public string[] globalscorename_end;
            public string[] globalscoreinfo_end;

            public int playtime_arcade;
            public int playtime_endless;
            public int playcount_arcade;
            public int playcount_endless;

            public int hidan;

            public bool showscore;
            public bool showmultiplier;
            public bool showrank;
            public bool showlasermultiplier;
            /// <summary>
            /// When true, the background particles, the lens flare and the water use camera.view2
            /// instead of view.
            /// </summary>
            public bool unrotatebg;

            /// <summary>
            /// Defaults are 0.6 for both volumes, 0.5 vibration (0 in DEBUGMODE) and 1.0 for
            /// camerafx.
            /// </summary>
            public float volume_bgm;
            public float volume_se;
            /// <summary>
            /// Multiplies vib_left and vib_right when Update sends them to the pad, so 0 turns
            /// vibration off.
            /// </summary>
            public float vibration;
            public float camerafx;

            /// <summary>
            /// Window placement defaults are position 0, 0 and size 100, 100.
            /// </summary>
            public float windowposx;
            public float windowposy;
            public float windowsizex;
            public float windowsizey;

            /// <summary>
            /// 21 entries each (20 + 1), cleared to false and 0 in LoadContent.
            /// </summary>
            public bool[] jissekiflag;
            public int[] jisseki;

            /// <summary>
            /// 5, 5 and 10 entries, all false by default.
            /// </summary>
            public bool[] bossbeatflagshort;
            public bool[] bossbeatflaginfinite;
            public bool[] enemybeatflaginfinite;

            /// <summary>
            /// Draw turns multiwindowmode on only when this is set and gamemode is INGAME.
            /// </summary>
            public bool multiwindow;
            public int multirandom;

            /// <summary>
            /// Default button numbers are set in LoadContent's key config block.
            /// </summary>
            public int SHOTBUTTON;
            public int LASERBUTTON;
            public int OVERDRIVEBUTTON;
            public int REVOLVELBUTTON;
            public int REVOLVERBUTTON;
            public int STARTBUTTON;

            public int savedataversion;
            /// <summary>
            /// In the menu modes Update resets values below 0.7 to 1, so 0.6 becomes 1 while 0.7
            /// stays.
            /// </summary>
            public float bgbright;

        };


        /// <summary>
        /// Lighting, tone and bloom presets for each stage and sector, plus material data.
        /// LoadContent fills it with defaults and then runs storage.LoadDebugMenuData.
        /// </summary>
        public static DebugMenuData dbd = new DebugMenuData();
        /// <summary>
        /// Clipboard preset for copydbd and pastedbd; its arrays are null until initdbdtmp runs.
        /// </summary>
        public static DebugMenuDataUnique dbdtmp;

        [Serializable]
        public struct DebugMenuData
        {
            /// <summary>
            /// Indexed [stage][sector]: MAXSTAGE × MAXSECTOR = 11 × 6 = 66 presets.
            /// </summary>
            public DebugMenuDataUnique[][] dbd;

            public MaterialData[][] mat;
        };

        /// <summary>
        /// One preset. The tone arrays hold x and y for five control points per curve, defaulting
        /// to the identity line at 0, 0.25, 0.5, 0.75 and 1. Assigning the struct copies the scalar
        /// fields but shares these arrays.
        /// </summary>
        [Serializable]
        public struct DebugMenuDataUnique
        {
            //bloom shader
            public float[] tonefx, tonefy, tonerx, tonery, tonegx, tonegy, tonebx, toneby;
            /// <summary>
            /// Bloom values copied into the live gBloom and gBase statics by setbloomdata,
            /// transferdbdtogame and lerpdebugdata.
            /// </summary>
            public float gBloomThreshold;
            public float gBlurAmount;
            public float gBloomIntensity;
            public float gBaseIntensity;
            public float gBloomSaturation;
            public float gBaseSaturation;

            //debug menu light
            public Lightdata[] chlight;
            /// <summary>
            /// Three lights each, copied into light.chlight and light.bglight by transferdbdtogame.
            /// </summary>
            public Lightdata[] bglight;
            public Lightdata shlight;
            public float lightDistance;
            public float shadowMaxDepth;
            public float shadowperspective;

            /// <summary>
            /// Each holds a color and its hsv form; transferdbdtogame wraps the hue into [0, 1)
            /// before passing them on.
            /// </summary>
            public Colordata chhemi_skycolor, chhemi_groundcolor, bghemi_skycolor, bghemi_groundcolor;
            /// <summary>
            /// Fog ranges, defaulting to 200 to 900 for dfog and 10 to -30 for hfog. Update turns
            /// each pair into a value with func.ComputeFogCoord.
            /// </summary>
            public float dfog_near, dfog_far, hfog_near, hfog_far;

            /// <summary>
            /// Fog colors in rgb and hsv form; transferdbdtogame passes only the hsv forms to
            /// light.
            /// </summary>
            public Vector4 dfogcolor;
            public Vector4 hfogcolor;
            public Vector4 dfoghsv;
            public Vector4 hfoghsv;
        };

        /// <summary>
        /// Material parameters. initdebugmenudata defaults them to rim 1.5 and 6, shininess 20,
        /// specular 1 and fresnel 2 and 3.
        /// </summary>
        [Serializable]
        public struct MaterialData
        {
            public Color diffuse;
            public float rimkr;
            public float rimpower;
            public Color rimcolor;
            public float shininess;
            public float specularpower;
            public float fresnelpower;
            public float fresnelangle;
        };

        /// <summary>
        /// Set by a sign-in only while none is held, and cleared by any sign-out.
        /// </summary>
        public static GamerProfile profile;

        public int gamecnt2;

        /// <summary>
        /// Seconds elapsed in the last Update, written just before the worker handoff.
        /// UpdateGameObjects and UpdateGameObjects_item receive it, including on the worker
        /// threads.
        /// </summary>
        public static float dt;

        /// <summary>
        /// GameTime saved at each Update so DrawWithShadowMap, ResetProjectiles and networkthread
        /// can use the update timing.
        /// </summary>
        public static GameTime ggametime;

        /// <summary>
        /// Starts at DEVLOGO, during which Update finishes the deferred sound and background loads.
        /// </summary>
        public static GAMEMODE gamemode = GAMEMODE.DEVLOGO;
        public static GAMETYPE gametype;

        #region Fields

        /// <summary>
        /// Initialize sets Position and Interest by hand; LoadContent then overwrites them from the
        /// camera model's bones.
        /// </summary>
        public static float FieldOfView;
        public static Vector3 Position;
        public static Vector3 Interest;
        public static bool enemybirthflag = false;

        /// <summary>
        /// Camera rig model; LoadContent reads its "cam" and "camlookat" bones.
        /// </summary>
        public static ModelAsset LightsAndCam;

        /// <summary>
        /// SpriteBatch used only for the DEBUGMODE help text.
        /// </summary>
        SpriteBatch FontWriter;
        /// <summary>
        /// Set in Initialize before base.Initialize calls LoadContent, so it is ready when
        /// LoadContent widens Sandbox by it.
        /// </summary>
        float AspectRatio;
        public static bool comefromtitle=false;

        /// <summary>
        /// Countdown that Update lowers on each in-game frame while jiki.life is positive and the
        /// debug camera is off, twice per frame in ENDLESS past wave 100. While it is positive in
        /// ARCADE, 110 objects of type 2 spawn per frame. In ENDLESS the workers collect garbage
        /// when it reads 50.
        /// </summary>
        public static int stagewarpcnt=0;

        /// <summary>
        /// Region of the held profile as text; empty after sign-out.
        /// </summary>
        public static string regiontext="";

        /// <summary>
        /// Gates creation of the particle systems in the constructor and, in Update and Draw, the
        /// calls that feed them cameras and new particles.
        /// </summary>
        public static bool PARTICLEFLAG = true;

        public static SpriteFont Font;
        public static SpriteFont fontArial;
        public static SpriteFont Pescadero;
        public static SpriteFont Pescaderoitalic;
        public static SpriteFont PescaderoBig;
        public static SpriteFont PescaderoBold;
        public static SpriteFont PescaderoBoldBig;

        /// <summary>
        /// Frame counters zeroed on each stage change. They advance once per in-game frame unless
        /// debugpause or debugcamera is on; the workers compare stagecnt with stageduration.
        /// </summary>
        public static int stagecnt = 0;
        public static int zonecnt = 0;

        /// <summary>
        /// Eleven entries, indexed by (int)currentstagerot + 1 in the worker collection checks.
        /// Entries 2 to 7 rise by 1440 from 1480 to 8680, and 8 to 10 share 193500.
        /// </summary>
        public static int[] stageduration;
        /// <summary>
        /// Ten ints, allocated in LoadContent.
        /// </summary>
        public static int[] random10;

        /// <summary>
        /// The numeric values 0 to 10 also serve as dbd.dbd row indexes through setbloomdata.
        /// </summary>
        public enum ROTSTAGE
        {
            TITLE=0,
            STAGE1=1,
            STAGE2=2,
            STAGE3=3,
            STAGE4=4,
            STAGE5=5,
            STAGE6=6,
            STAGE7=7,
            STAGE8=8,
            STAGE9=9,
            STAGE10=10,
            BOSS=11
        }
        /// <summary>
        /// Selects stage-specific work. STAGE3 and STAGE10 get the reflection, tsunami, water and
        /// distortion-birth passes; STAGE5 gets rain instead of fire; STAGE6 and STAGE10 get no
        /// fire; STAGE10 gets sakura.
        /// </summary>
        public static ROTSTAGE currentstagerot=ROTSTAGE.TITLE;
        /// <summary>
        /// Column of dbd.dbd used for bloom; setbloomdata refreshes it from gsys.wavesector.
        /// </summary>
        public static int currentsector = 0;



        //offscreen
        public static RenderTarget2D mainrendertarget;
        /// <summary>
        /// 256 × 1 target: drawtonecurvemap writes tone table entry i as pixel i.
        /// </summary>
        public static RenderTarget2D rendertone;
        /// <summary>
        /// Half the display size in each direction, 640 × 360; CreateReflectionMap draws mirrored
        /// geometry into it.
        /// </summary>
        public static RenderTarget2D reflecttarget;
        /// <summary>
        /// This target gets its own depth buffer because XNA cannot pair a render target with a
        /// depth buffer smaller than the target.
        /// </summary>
        public static RenderTarget2D rankingtarget;
        /// <summary>
        /// Full-size target that Draw refills each frame with distortion sprites.
        /// </summary>
        public static RenderTarget2D distortiontarget;
        /// <summary>
        /// Full-size target that Draw refills only in STAGE3 and STAGE10, with wave strips and
        /// rings.
        /// </summary>
        public static RenderTarget2D tsunamitarget;
        public static DepthStencilBuffer rankingDepthBuffer;
        public static DepthStencilBuffer oldDepthBuffer;

        // particle systems and camera info
        public static ParticleSystem sparkParticles;
        /// <summary>
        /// The particle systems are GameComponents that the framework updates and draws;
        /// sendtoparticle passes them the camera before the components draw.
        /// </summary>
        public static ParticleSystem explosionParticles;
        public static ParticleSystem explosionSmokeParticles;
        public static ParticleSystem projectileTrailParticles;
        public static ParticleSystem meteorTrailParticles;
        public static ParticleSystem smokePlumeParticles;
        public static ParticleSystem fireParticles;
        public static ParticleSystem sakuraParticles;
        public static ParticleSystem mistParticles;

        public static bool bghitcheckflag = false;
        /// <summary>
        /// Created in LoadContent. It draws the jiki, enemies, ranking, background and water with
        /// named techniques such as "Render", "Reflect" and "RenderWithShadowMap".
        /// </summary>
        public static ShadowMapComponent shadowComponent;

        Random random = new Random();

        GaussianFilter gaussianFilter;

        public static BloomComponent bloom;

        LensFlareComponent lensFlare;

        Spritedraw spritedraw;

        public static UserInterface userinterface;

        public static Debugmenu debugmenu;

        /// <summary>
        /// When set, the next Update reinitializes the managers, reloads enemy and boss content,
        /// reapplies bloom and zeros ecnt, stagecnt and zonecnt. That step clears the flag before
        /// the in-game block, so play still advances on the same Update.
        /// </summary>
        public static bool stagechangeflag = false;


        // input state
        public static GamePadState gamePadState;
        /// <summary>
        /// Previous-frame states, saved at the end of Update so edge tests such as the Escape press
        /// compare against the last frame.
        /// </summary>
        public static GamePadState prevgamePadState;

        KeyboardState keyboardState;
        public static KeyboardState prevkeyboardState;

        public static int SHOT_BUTTON = 0;
        public static int LASER_BUTTON = 0;
        public static int OVERDRIVE_BUTTON = 0;
        public static float REVOLVEL_BUTTON = 0;
        public static float REVOLVER_BUTTON = 0;
        public static int START_BUTTON = 0;

        public struct padstate
        {
            public int A;
            public int B;
            public int X;
            public int Y;
            public int UP;
            public int DOWN;
            public int RIGHT;
            public int LEFT;
            public int LB;
            public int RB;
            public int LT;
            public int RT;
            public int BACK;
            public int START;
            public float LTf;
            public float RTf;
            public Vector2 Lstick;
            public Vector2 Rstick;
        }

        /// <summary>
        /// Read here only in the DEBUGMODE multithread toggle test.
        /// </summary>
        public static padstate pad;

        /// <summary>
        /// Vibration levels sent each Update, scaled by saveData.vibration, then lowered by 0.1 and
        /// clamped at 0. A level of 0.35 at vibration 0.5 sends 0.175, then 0.125, 0.075 and 0.025,
        /// and then stops.
        /// </summary>
        public static float vib_left = 0;
        public static float vib_right = 0;
        public static int gamemodecnt = 0;

        /// <summary>
        /// Polled each Update only in DEBUGMODE.
        /// </summary>
        public static MouseState current_mouse;
        public static float nowx, nowy;

        public Vector3 Normal;
        public Vector2 TextureCoordinate;
        public Vector3 Tangent;
        public bool tonemode;

        /// <summary>
        /// Shared generator that fills rndf and is passed to GameObject.Initialize for each new
        /// object.
        /// </summary>
        static public Random rnd = new Random();

        /// <summary>
        /// Live tone-curve control points, five per curve; transferdbdtogame replaces them and
        /// lerpdebugdata blends them.
        /// </summary>
        public static float[] tonefx = new float[5];
        public static float[] tonefy = new float[5];
        public static float[] tonerx = new float[5];
        public static float[] tonery = new float[5];
        public static float[] tonegx = new float[5];
        public static float[] tonegy = new float[5];
        public static float[] tonebx = new float[5];
        public static float[] toneby = new float[5];
        /// <summary>
        /// 256-entry tone tables. drawtonecurvemap uses toner, toneg and toneb as pixel colors and
        /// tonef as alpha.
        /// </summary>
        public static float[] tonef = new float[256];
        public static float[] toner = new float[256];
        public static float[] toneg = new float[256];
        public static float[] toneb = new float[256];
        /// <summary>
        /// Frames left to keep redrawing the tone map. A fullscreen toggle sets it to 2, and the
        /// in-game step counts it down.
        /// </summary>
        public static int tonecurvecnt = 0;
        public static float hokan = 0;

        /// <summary>
        /// Debug pause: freezes the stage counters, enemy births and debug camera input, and keeps
        /// the tone map redrawn.
        /// </summary>
        public static bool debugpause=false;
        /// <summary>
        /// Debug camera: enables UpdateCamera and also freezes the stage counters and the warp
        /// countdown.
        /// </summary>
        public static bool debugcamera = false;
        public static float debugbgcnt = 0;
        /// <summary>
        /// Which light markers drawlightball shows: 1 the character lights, 2 the background
        /// lights, 3 the shadow light. Draw resets it to 0 whenever debugpause is off.
        /// </summary>
        public static int debugmenulight=0;

        /// <summary>
        /// Incremented once for each particle that the emit helpers add.
        /// </summary>
        public static int particle = 0;

        public static float rotateangle = 0;
        public static float debugskyheight = 0;
        public static float debughokan = 0;

        /// <summary>
        /// Filled in LoadContent in a fixed order, so an integer index can select a blend mode or
        /// blend function.
        /// </summary>
        public static Blend[] blendarray = new Blend[15];
        public static BlendFunction[] blendfunctionarray = new BlendFunction[5];

        public static int blendnum = 0;
        public static int blendnum2 = 0;
        public static int blendfuncnum = 0;

        public static float debugheightscale = 0;
        public static float debugnumber1 = 0;
        public static float debugnumber2 = 0;
        public static float debugnumber3 = 0;
        public static float debugnumber4 = 0;
        public static float debugnumber5 = 0;

        public static float ejdist = 0;

        public static int item_shot = 0;
        public static int item_laser = 0;
        public static int item_overd = 0;
        public static int item_double = 0;
        public static int item_reflect = 0;
        public static int item_life = 0;
        public static int item_slow = 0;
        /// <summary>
        /// Zeroed at the start of each Update and incremented by adddbhit.
        /// </summary>
        public static int hitcnt = 0;

        public static int nowpartsnum = 0;
        public static bool materialtest=false;
        public static float specularptest = 5;
        public static float shininesstest = 2;
        public static float krtest = 1.5f;
        public static float powertest = 6;

        public static int dbenemyno = 0;
        public static int dbmoveno = 0;
        public static int dbattackno = 0;

        public enum DQ
        {
            DONOTHING,
            AIM_SINGLE_SLOW,
            AIM_SINGLE_MID,
            AIM_SINGLE_FAST,
            AIM_SINGLE_FAST_UMB,
            AIM_MULTI_SLOW,
            WIDE_TEST,
            WIDE_10_SLOW_LONG,
            WIDE_20_SLOW_LONG,
            WIDE_30_SLOW_SHORT_300f,
            WIDE_30_SLOW_SHORT_240f,
            WIDE_20_SLOW_SHORT_300f,
            WIDE_10_FAST_INF_ZAKO,
            WIDE_6_INF,
            WIDE_20_FAST_SHORT_300f,
            ZENHOUI_SLOW_UMB,
            GURUGURU_1,
            STRAIGHT_SINGLE_FAST_UMB,
            AIM_SINGLE_SLOW_UMB,
            AIM_CENTER_SINGLE_FAST_UMB,
            AIM_SLOWSTART_SINGLE_FAST_UMB,
            AIM_MULTI_FAST_QUICK,
            AIM_MULTI_FAST_QUICK_LONG,
            BOSS_WIDE1,
            BOSS_CDAN1,
            BOSS_CDAN2,
            BOSS_CDAN3,
            BOSS_CDAN4,
            BOSS_HOLELASER1,
            BOSS_DOUBLELASER1,
            BOSS_BARAMAKI1,
            BOSS_BARAMAKI_AIM1,
            BOSS_BARAMAKI_AIM_MIX1,
            BOSS_ZENHOUI1,
            BOSS_WHIP1,
            BOSS_TORNADO1,
            BOSS_ROLLING,
            BOSS_ROLLING2,
            MAX
        }

        

        /// <summary>
        /// Manager and subsystem instances created by the static initializer before any instance
        /// code runs, and reached through these static fields.
        /// </summary>
        public static EnemyManager enm = new EnemyManager();
        public static BossManager bsm = new BossManager();
        public static ShotManager shm = new ShotManager();
        public static EbulletManager ebm = new EbulletManager();
        public static ItemManager itm = new ItemManager();
        public static EffectManager efm = new EffectManager();

        public static KeyManager keymanager = new KeyManager();

        public static Sound snd = new Sound();
        public static GameSystem gsys = new GameSystem();
        public static Network network = new Network();
        public static Storage storage = new Storage();
        public static Functions func = new Functions();
        public static Jisseki jisseki = new Jisseki();
        public static Camera camera = new Camera();
        public static Light light= new Light();
        public static Bg bg= new Bg();
        public static GameData gdata = new GameData();

        /// <summary>
        /// Zeroed on each stage change.
        /// </summary>
        public static int ecnt = 0;

        /// <summary>
        /// Created in LoadContent; the in-game step, the reflection pass and the scene draw read
        /// its life.
        /// </summary>
        public static Jiki jiki;

        public static Model null_sphere;
        public static Model sky;
        public static ModelAsset ranking;
        /// <summary>
        /// Loaded through the constructor's content manager; CreateReflectionMap draws jikim
        /// mirrored.
        /// </summary>
        public static ModelAsset jikim;


        /// <summary>
        /// Counts shown by the debug text; initialize() zeroes them.
        /// </summary>
        static public int bulletindisplay = 0;
        static public int enemyindisplay = 0;
        public static int ebaddpt = 0;

        public static bool multiok = false;

        public static Vector3 reflectjikipos = Vector3.Zero;

        #endregion

        #region 3D Scene

        Vector3 modelPosition = Vector3.Zero;

        /// <summary>
        /// Live instances occupy gameObjects[0 .. gameObjectCount). Expired ones are swapped past
        /// the end, where CreateGameObjects writes over them later; InitializeGameObjects allocates
        /// the array once.
        /// </summary>
        static public int gameObjectCount;

        /// <summary>
        /// 100-unit box centred on the origin and stretched in X by AspectRatio: about ±88.9 in X
        /// and ±50 in Y and Z.
        /// </summary>
        public static BoundingBox Sandbox = new BoundingBox();
        public static BoundingBox Sandbox_item = new BoundingBox();

        ObjectInstanceVertex[] objectInstances = new ObjectInstanceVertex[MaxGameObjectCount];
        ObjectInstanceVertex[] objectInstances_item = new ObjectInstanceVertex[MaxGameObjectCount_item];

        // Game objects in the scene
        public static GameObject[] gameObjects;
        
        /// <summary>
        /// Instanced model for bullets; each of its parts draws batches of instance data taken from
        /// instanceVB.
        /// </summary>
        InstancedModel instancedModel;

        /// <summary>
        /// Holds instance data for up to MaxGameObjectCount objects. SetData returns the byte
        /// offset where the frame's data begins.
        /// </summary>
        WritableVertexBuffer instanceVB;

        public static int gameObjectCount_item;

        public static GameObject[] gameObjects_item;

        InstancedModel instancedModel_item;

        WritableVertexBuffer instanceVB_item;

        #endregion

        #region Graphics

        public static Texture2D colorMap;
        public static Texture2D mikoMap;
        public static Texture2D skyMap;
        /// <summary>
        /// Eleven maps; entry 0 loads the same asset as entry 6.
        /// </summary>
        public static Texture2D[] reflectionmap;

        public static Texture2D posttex;
        public static Texture2D onepixel;
        public static Texture2D hittex;
        public static Texture2D[] fusepic = new Texture2D[6];
        public static Texture2D tsunamiMap;
        public static Texture2D colorcircle;
        public static Texture2D colorcube;
        public static Texture2D colorcube2;
        public static Texture2D colorarrow;
        public static Texture2D colorsight;
        public static Texture2D ebulletpic;
        public static Texture2D ebullet2pic;
        public static Texture2D ebullet3pic;
        public static Texture2D ebullet_revpic;
        public static Texture2D ebullet_infpic;
        public static Texture2D shotpic;
        public static Texture2D laser2pic;
        public static Texture2D laseroriginpic;
        public static Texture2D ringpic;
        public static Texture2D ringpic2;
        public static Texture2D glowpic;
        public static Texture2D itemglowpic;
        public static Texture2D jikiglowpic;
        public static Texture2D revolvecirclepic;
        public static Texture2D revolvecirclepic2;
        public static Texture2D distortionrainpic;
        public static Texture2D revolvecirclepic3;
        public static Texture2D scadjustcircle;
        public static Texture2D reflectshieldpic;
        public static Texture2D particle_blue;
        public static Texture2D particle_orange;

        /// <summary>
        /// Sixty blank 256 × 144 textures created in LoadContent.
        /// </summary>
        public static Texture2D[] txd = new Texture2D[60];

        public static Texture2D rankingalphapic;
        public static Texture2D rankingbg;

        public static Texture2D lasergauge;
        public static Texture2D hypergauge;
        public static Texture2D rankgauge;
        public static Texture2D rankgauge2;
        public static Texture2D lifegauge;
        public static Texture2D lifegauge2;

        public static Texture2D nuko;

        public static Texture2D itempic;


        public static Effect currentEffect;
        public static Effect seashader;
        Effect vcolor;

        public static int nowrendertarget = 0;
        public static int nowrendertarget2 = 0;

        public static float waterheight=-300f;

        /// <summary>
        /// True only while CreateReflectionMap draws into reflecttarget.
        /// </summary>
        public static bool drawreflect = false;

        /// <summary>
        /// Multisample type for every render target and for the ranking depth buffer created in
        /// LoadContent.
        /// </summary>
        public static MultiSampleType mst = MultiSampleType.None;

        /// <summary>
        /// 10000 values from rnd, in [0, 1). getrndf and getrndfminus walk the table with rndfnum
        /// and wrap at the end.
        /// </summary>
        public static float[] rndf;
        public static int rndfnum = 0;

        Color backgroundColor = new Color(125, 125, 125, 125);
        #endregion

        #region Camera
        public static Texture2D dot;
        public static Matrix world = Matrix.Identity;
        public static Matrix view = Matrix.CreateLookAt(new Vector3(0, 5.0f, -10.0f), new Vector3(0, 0, 0), new Vector3(0, 1, 0));
        public static Matrix projection;
        public static Matrix projectionbg;
        public static Matrix mreflect;
        public static BoundingFrustum boundingFrustum;
        public static BoundingFrustum boundingFrustumbg;
        /// <summary>
        /// Chooses where CreateShadowMap and CreateReflectionMap return the device: the back buffer
        /// when true, mainrendertarget when false.
        /// </summary>
        public static bool drawonbackbuffer = true;
        #endregion

        /// <summary>
        /// LoadContent sets the normal to point up, and CreateReflectionMap sets D = 10, which
        /// places the mirror at y = -10.
        /// </summary>
        public static Plane plane = new Plane();

        #region Animation Playback
        /// <summary>
        /// Update's elapsed time divided by PlaybackSpeedDivider; DrawWithShadowMap computes its
        /// own local copy.
        /// </summary>
        public static TimeSpan ElapsedTime;
        float deg2rad = 0.01745329f;
        public static float camerarotation = 0.0f;
        /// <summary>
        /// Scratch bone matrices for DrawCamera; CopyAbsoluteBoneTransformsTo throws for a model
        /// with more than 80 bones.
        /// </summary>
        public static Matrix[] transforms = new Matrix[80];
        private bool ShowStatus = true;
        private bool ShowHelp = true;

        /// <summary>
        /// Freezes the in-game step, the animation time, distortion aging and TotalElapsedFrames.
        /// Outside DEBUGMODE it also replaces the bloom values each frame.
        /// </summary>
        public static bool PAUSE = false;
        /// <summary>
        /// When false, UpdateXsiAnimeModel holds the current animation at time zero.
        /// </summary>
        public static bool PlaybackStatus = true;
        public static float Blendx = 1.0f;
        public static XSISASContainer SASData = new XSISASContainer();
        public static int CurrentModel = 0;
        //stuff for calculating the elapsed frame time
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Counts Draw calls made while not paused; the debug help text shows it.
        /// </summary>
        public static int TotalElapsedFrames = 0;
        /// <summary>
        /// Integer divisor for elapsed ticks in Update and DrawWithShadowMap; a value of 0 would
        /// throw on the division.
        /// </summary>
        public static int PlaybackSpeedDivider = 1;
        #endregion

        /// <summary>
        /// Bone transforms from the XSI animation data, set by DrawCamera when the model carries
        /// such data.
        /// </summary>
        public static Matrix[] bones;

        public static Vector3 light3color = Vector3.Zero;
        public static Vector3 Light3Position = Vector3.Zero;
        public static Vector3 Light3Position2 = Vector3.Zero;

        /// <summary>
        /// Countdown for UpdateExplosions, rearmed in half-second steps.
        /// </summary>
        TimeSpan timeToNextProjectile = TimeSpan.Zero;

        public static int shotnow = 3;

        public static float sinwave = 0;
        public static Color sincolor = new Color(255, 255, 255, 255);

        /// <summary>
        /// Counts Update calls from startup. DEVLOGO starts the deferred loads when it reads 5, and
        /// the tone map is refreshed while it is below 10 in play and below 20 in Draw.
        /// </summary>
        public static int gamecnt = 0;
        /// <summary>
        /// Vertex declaration, effect and buffer for the spark lines drawn in Draw.
        /// </summary>
        VertexDeclaration vertexDeclaration;
        VertexBuffer sparksBuffer;
        /// <summary>
        /// Two vertices per spark line, all starting white at the origin.
        /// </summary>
        public static VertexPositionColor[] sparksvertices = new VertexPositionColor[MAXSPARKS * 2];
        BasicEffect basicEffect;

        public static string debugstr1 = "";
        public static int bosspartsnum = 0;

        //math
        public static float PI = 3.141592f;
        /// <summary>
        /// Truncated float constants; PI2 is exactly 2 × PI.
        /// </summary>
        public static float PI2 = 6.283184f;

        //debug
        public static int gcflash = 0;

        /// <summary>
        /// Live bloom values. They start at the same defaults as a fresh preset and are rewritten
        /// by setbloomdata, transferdbdtogame, lerpdebugdata and the pause override.
        /// </summary>
        public static float gBloomThreshold = 0.25f;
        public static float gBlurAmount = 2.0f;
        public static float gBloomIntensity = 1.25f;
        public static float gBaseIntensity = 1.0f;
        public static float gBloomSaturation = 1.0f;
        public static float gBaseSaturation = 1.0f;

        /// <summary>
        /// Projectiles advanced each in-game frame by UpdateProjectiles, which removes those whose
        /// Update returns false.
        /// </summary>
        public static List<Projectile> projectiles = new List<Projectile>();

        DebugManager debugManager;

        /// <summary>
        /// Configures the device request and registers components. Shader model 3.0 is the minimum
        /// profile, so device creation fails on hardware below it. The fixed time step runs Update
        /// at the framework's target rate, so the per-frame counters here count Update calls.
        /// </summary>
        public stg()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Create a new content manager to load content used just by this cube 
            content = new ContentManager(Services);

            // Gamer services must run as a component for the sign-in events and Guide calls used
            // here.
            GamerServicesComponent gamerservices = new GamerServicesComponent(this);
            Components.Add(gamerservices);

            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_3_0;
            graphics.MinimumVertexShaderProfile = ShaderProfile.VS_3_0;

            IsMouseVisible =DEBUGMODE;

            graphics.PreferredBackBufferWidth = DISPLAYWIDTH;
            graphics.PreferredBackBufferHeight = DISPLAYHEIGHT;

            IsFixedTimeStep = true;

            if (PARTICLEFLAG)
            {
                #region Particle System

                // Each system loads through the game's Content manager and is registered as a
                // component, so the framework updates and draws it.
                sparkParticles = new SparkParticleSystem(this, Content);
                explosionParticles = new ExplosionParticleSystem(this, Content);
                explosionSmokeParticles = new ExplosionSmokeParticleSystem(this, Content);
                projectileTrailParticles = new ProjectileTrailParticleSystem(this, Content);
                meteorTrailParticles = new MeteorTrailParticleSystem(this, Content);
                smokePlumeParticles = new SmokePlumeParticleSystem(this, Content);
                fireParticles = new FireParticleSystem(this, Content);
                sakuraParticles = new SakuraParticleSystem(this, Content);
                mistParticles = new MistParticleSystem(this, Content);
                // Set the draw order so the explosions and fire
                // will appear over the top of the smoke.
                sparkParticles.DrawOrder = 100;
                smokePlumeParticles.DrawOrder = 200;
                projectileTrailParticles.DrawOrder = 300;
                meteorTrailParticles.DrawOrder = 350;
                explosionParticles.DrawOrder = 400;
                fireParticles.DrawOrder = 500;
                sakuraParticles.DrawOrder = 550;
                explosionSmokeParticles.DrawOrder = 600;
                mistParticles.DrawOrder = 700;

                Components.Add(sparkParticles);
                Components.Add(explosionParticles);
                Components.Add(explosionSmokeParticles);
                Components.Add(projectileTrailParticles);
                Components.Add(meteorTrailParticles);
                Components.Add(smokePlumeParticles);
                Components.Add(fireParticles);
                Components.Add(sakuraParticles);
                Components.Add(mistParticles);

                #endregion
            }

            bloom = new BloomComponent(this);
            lensFlare = new LensFlareComponent(this);
            spritedraw = new Spritedraw(this);
            userinterface = new UserInterface(this);
            debugmenu = new Debugmenu(this);

            // Components draw in ascending DrawOrder after Draw's own work: particles 100 to 700,
            // lens flare 800, sprite drawing 900, bloom 1000, UI 1100 and the debug menu 1200. The
            // order of the Components.Add calls does not change that.
            spritedraw.DrawOrder = 900;
            lensFlare.DrawOrder = 800;
            bloom.DrawOrder = 1000;
            userinterface.DrawOrder = 1100;
            debugmenu.DrawOrder = 1200;

            Components.Add(lensFlare);
            Components.Add(bloom);
            Components.Add(debugmenu);
            Components.Add(spritedraw);
            Components.Add(userinterface);

            // SignedInGamer events are static, so these handlers stay attached for the game's
            // lifetime.
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(GamerSignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(GamerSignedOut);
        }

        /// <summary>
        /// Takes the new gamer's profile only while none is held, so when a second gamer signs in,
        /// the first one's profile stays.
        /// </summary>
        private void GamerSignedIn(object sender, SignedInEventArgs e)
        {
            // Gets the profile  
            if (profile == null)
            {
                profile = e.Gamer.GetProfile();

            }

            // Replaces the region text, as Network does. The sign-out handler clears it.
            regiontext = profile.Region.ToString();
        }

        /// <summary>
        /// Clears profile and regiontext on any sign-out, whichever gamer left.
        /// </summary>
        private void GamerSignedOut(object sender, SignedOutEventArgs e)
        {
            profile = null;
            regiontext = "";

        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Initialize the debug manager
            debugManager = new DebugManager(this);
            // Registered before base.Initialize so it is initialized along with the other
            // components.
            Components.Add(debugManager);

            // Set position of the camera and model
            Position.X = 0; Position.Y = 2; Position.Z = 20.0f;

            // LoadContent replaces these values with the camera model's bone positions.
            Interest.X = 0; Interest.Y = 0; Interest.Z = 0;

            FieldOfView = 45f;
            AspectRatio = (float)DISPLAYWIDTH / DISPLAYHEIGHT; // standard TV

            bloom.Visible=true;

            light.Initialize();


            gamemode = GAMEMODE.DEVLOGO;


            // base.Initialize initializes the components and then calls LoadContent, so everything
            // set above is in place when content loads.
            base.Initialize();
            

        }

        /// <summary>
        /// Fills the shadow map target. It binds the target with its own depth buffer and clears it
        /// to white. It then returns the device to the back buffer or mainrendertarget, per
        /// drawonbackbuffer, with the saved depth buffer, and fetches the texture.
        /// </summary>
        public void CreateShadowMap()
        {
            // Set current render target to shadow map
            GraphicsDevice.SetRenderTarget(0, shadowComponent.ShadowRenderTarget);

            // Set stencil buffer to shadow map's
            DepthStencilBuffer oldStencilBuffer = GraphicsDevice.DepthStencilBuffer;
            // The depth buffer saved above is restored afterwards, so the caller keeps its own.
            GraphicsDevice.DepthStencilBuffer = shadowComponent.ShadowDepthBuffer;

            // Clear shadow map in white (far distance)
            GraphicsDevice.Clear(Color.White);

            // Reset render target and stencil buffer
            if (drawonbackbuffer)
                GraphicsDevice.SetRenderTarget(0, null);
            else
                GraphicsDevice.SetRenderTarget(0, mainrendertarget);
            // The target is unbound before GetTexture, since XNA does not hand out the texture of
            // a target still bound to the device.
            GraphicsDevice.DepthStencilBuffer = oldStencilBuffer;

            // Grab shadow map texture from render target. 
            shadowComponent.ShadowMap = shadowComponent.ShadowRenderTarget.GetTexture();
        }

        /// <summary>
        /// Draws the reflected scene into reflecttarget for STAGE3 and STAGE10. In order: the
        /// living jiki, the in-game enemies, that stage's sky and, for STAGE10, the torii mirrored
        /// through mreflect. drawreflect is true for the whole pass.
        /// </summary>
        public void CreateReflectionMap()
        {

            drawreflect=true;
            GraphicsDevice.SetRenderTarget(0, reflecttarget);

            // With normal (0, 1, 0) this plane is y + 10 = 0, so CreateReflection maps y to -20 -
            // y: a point at y = 0 lands at y = -20. That height matches the water mesh's
            // translation in DrawWithShadowMap.
            plane.D = 10;
            mreflect = world * Matrix.CreateReflection(plane);
            // Mirroring reverses triangle winding, so clockwise faces are culled during the pass,
            // and the default counter-clockwise culling is restored after it.
            GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;

            if (jiki.life > 0)
            {
                if (currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE10)
                {
                    shadowComponent.rot_DrawJiki(jikim.CrosswalkModel, "Reflect", view, projection, GraphicsDevice, ElapsedTime);
                }
            }

            if (gamemode == GAMEMODE.INGAME)
            {
                if (currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE10)
                    shadowComponent.rot_DrawEnemy(enm.zako1.CrosswalkModel, "Reflect", view, projection, GraphicsDevice, ElapsedTime);
            }

            if (currentstagerot == ROTSTAGE.STAGE3)
            {
                shadowComponent.DrawModelBGsky(bg.bg_stage3_sky.CrosswalkModel, "Reflect", mreflect, view, projectionbg);
            }

            if (currentstagerot == ROTSTAGE.STAGE10)
            {
                // The torii starts at x = 5000, y = -300 and slides 10 units along -X per zonecnt
                // step, so zonecnt 100 puts it at x = 4000.
                shadowComponent.DrawModelBG(bg.bg_stage10_torii, "Reflect", (mreflect * Matrix.CreateTranslation((zonecnt * -10) + 5000, -300, 0)), view, projectionbg);
                shadowComponent.DrawModelBGsky(bg.bg_stage10_sky.CrosswalkModel, "Reflect", mreflect, view, projectionbg);
            }

            GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            if (drawonbackbuffer)
                GraphicsDevice.SetRenderTarget(0, null);
            else
                GraphicsDevice.SetRenderTarget(0, mainrendertarget);

            drawreflect = false;
        }

        /// <summary>
        /// Hands camera matrices to the particle systems before they draw. Foreground systems get
        /// view and projection; the three background systems get projectionbg, with camera.view2
        /// when unrotatebg is set, as the lens flare and water do.
        /// </summary>
        private void sendtoparticle()
        {
            sparkParticles.SetCamera(view, projection);
            explosionParticles.SetCamera(view, projection);
            explosionSmokeParticles.SetCamera(view, projection);
            projectileTrailParticles.SetCamera(view, projection);
            smokePlumeParticles.SetCamera(view, projection);
            fireParticles.SetCamera(view, projection);
            if (saveData.unrotatebg)
            {
                meteorTrailParticles.SetCamera(camera.view2, projectionbg);
                mistParticles.SetCamera(camera.view2, projectionbg);
                sakuraParticles.SetCamera(camera.view2, projectionbg);
            }
            else
            {
                meteorTrailParticles.SetCamera(view, projectionbg);
                mistParticles.SetCamera(view, projectionbg);
                sakuraParticles.SetCamera(view, projectionbg);
            }
        }

        /// <summary>
        /// Draws the main scene once the shadow and reflection targets are ready. The order is
        /// instanced bullets and items, then the jiki, enemies and boss, then the background and,
        /// in STAGE3 and STAGE10, the water.
        /// </summary>
        public void DrawWithShadowMap()
        {
            // clear back buffer with black color
            GraphicsDevice.Clear(Color.Black);

            // Uses the GameTime saved in Update, since Draw passes its own.
            // PlaybackSpeedDivider slows animation. For example, a divider of 2 plays at half
            // speed. Pause freezes the animation by using zero elapsed time.
            TimeSpan ElapsedTime = TimeSpan.FromTicks(ggametime.ElapsedGameTime.Ticks / PlaybackSpeedDivider);
            if (PAUSE)
                ElapsedTime = TimeSpan.Zero;

            #region instancing

            if (NVS == false)
            {
                #region Instanced Model
                if (stg.gamemode == GAMEMODE.INGAME)
                {
                    // ENDLESS draws the bullets as wireframe and restores solid fill before the
                    // items, so items stay solid. Culling is off, so bullet triangles show from
                    // both sides.
                    if (gametype == GAMETYPE.ENDLESS)
                        GraphicsDevice.RenderState.FillMode = FillMode.WireFrame;
                    GraphicsDevice.RenderState.CullMode = CullMode.None;
                    #region Instanced Model
                    if (gameObjectCount > 0)
                    {
                        // Each model part draws every live instance, in batches no larger than
                        // part.MaxInstances.
                        foreach (InstancedModelPart part in instancedModel.ModelParts)
                        {
                            part.Begin2(camera.view, projection, camera.gamematrix, camera.camerapos);

                            instanceVB.Flip();

                            {
                                // SetData returns the byte offset where this frame's instance data
                                // starts. With 2500 live objects and a MaxInstances of 1000, the
                                // loop draws 1000, 1000 and 500, advancing the offset by batchSize
                                // × GameObject.SizeInBytes each time.
                                int offset = instanceVB.SetData(gameObjects, 0, gameObjectCount);
                                int count = gameObjectCount;

                                while (count > 0)
                                {
                                    int batchSize = Math.Min(count, part.MaxInstances);

                                    // Vertex stream 1 supplies the per-instance data, pointed at
                                    // the current batch with a stride of one GameObject.
                                    GraphicsDevice.Vertices[1].SetSource(instanceVB.VertexBuffer, offset, GameObject.SizeInBytes);

                                    part.Draw(batchSize);

                                    offset += (batchSize * GameObject.SizeInBytes);
                                    count -= batchSize;
                                }
                            }

                            part.End();
                        }
                    }
                    #endregion

                    #region Instanced Model_item
                    if (gametype == GAMETYPE.ENDLESS)
                        GraphicsDevice.RenderState.FillMode = FillMode.Solid;
                    // Items draw with counter-clockwise culling, the default, restored after the
                    // bullet pass.
                    GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                    if (gameObjectCount_item > 0)
                    {
                        foreach (InstancedModelPart part in instancedModel_item.ModelParts)
                        {
                            part.Begin(camera.view, projection, camera.gamematrix, camera.camerapos);

                            instanceVB_item.Flip();

                            {
                                int offset = instanceVB_item.SetData(gameObjects_item, 0, gameObjectCount_item);
                                int count = gameObjectCount_item;
                                while (count > 0)
                                {
                                    int batchSize = Math.Min(count, part.MaxInstances);

                                    GraphicsDevice.Vertices[1].SetSource(instanceVB_item.VertexBuffer, offset, GameObject.SizeInBytes);

                                    part.Draw(batchSize);

                                    offset += (batchSize * GameObject.SizeInBytes);
                                    count -= batchSize;
                                }
                            }

                            part.End();
                        }
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
            // Resets the flags that the water pass sets, so the jiki, enemies, boss and background
            // draw with the VSM filter and Inverselit off.
            shadowComponent.VSMFilterEnable = false;
            shadowComponent.World = Matrix.Identity;
            shadowComponent.Inverselit = false;


            // The jiki draws only in play, while alive and while gsys.resultcnt is 0.
            if (gamemode == GAMEMODE.INGAME && jiki.life > 0 && gsys.resultcnt == 0)
                jiki.draw(GraphicsDevice, ElapsedTime);

            #region シャドウマップ表示
            if (gamemode == GAMEMODE.INGAME)
                shadowComponent.rot_DrawEnemy(enm.zako1.CrosswalkModel, "Render", view, projection, GraphicsDevice, ElapsedTime);

            if (gamemode == GAMEMODE.INGAME) bsm.draw(ElapsedTime,this.GraphicsDevice);
            #endregion

            bg.draw(GraphicsDevice);
            #region 池表示

            // The water relies on the reflection pass that Draw runs just before this method for
            // the same two stages.
            if (currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE10)
            {
                shadowComponent.VSMFilterEnable = true;
                shadowComponent.Inverselit = true;
                if (saveData.unrotatebg)
                {
                    // This matrix maps clip-space x and y from [-1, 1] to texture space [0, 1]
                    // with y flipped: (1, 1) becomes (1, 0) and (-1, -1) becomes (0, 1). The 0.5
                    // translation scales with w, so the mapping still holds after the perspective
                    // divide.
                    camera.mvpppt = world * camera.view2 * projectionbg * Matrix.CreateScale(0.5f, -0.5f, 1) * Matrix.CreateTranslation(0.5f, 0.5f, 0);
                    shadowComponent.DrawWater(bg.bg_stage3_suimen.CrosswalkModel, "RenderWithShadowMap", Matrix.CreateTranslation(0, -10f, 0), camera.view2, projectionbg);
                }
                else
                {
                    camera.mvpppt = world * view * projectionbg * Matrix.CreateScale(0.5f, -0.5f, 1) * Matrix.CreateTranslation(0.5f, 0.5f, 0);
                    shadowComponent.DrawWater(bg.bg_stage3_suimen.CrosswalkModel, "RenderWithShadowMap", Matrix.CreateTranslation(0, -10f, 0), view, projectionbg);
                }

            }
            #endregion
        }

        /// <summary>
        /// Creates the graphics resources and startup data in an order later steps rely on. The
        /// order is render targets and buffers, fonts and textures, lookup tables, default save
        /// data, default presets, subsystem loads and instancing buffers. Last, the loaded presets
        /// are applied to the live lighting.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            #region Bloom

            // The shadow component starts with a view from camera.cameraPosition toward the origin
            // and a 45° (0.25π) field of view with near and far planes at 0.1 and 1000.
            shadowComponent = new ShadowMapComponent();

            shadowComponent.World = Matrix.Identity;
            shadowComponent.View = Matrix.CreateLookAt(camera.cameraPosition, Vector3.Zero, Vector3.Up);

            shadowComponent.Projection = Matrix.CreatePerspectiveFieldOfView(
            0.25f * (float)Math.PI, camera.aspectRatio, 0.1f, 1000f);
            shadowComponent.Initialize(GraphicsDevice, true);

            gaussianFilter = new GaussianFilter();

            gaussianFilter.Initialize(
                GraphicsDevice,
                GraphicsDevice.Viewport.Width,
                GraphicsDevice.Viewport.Height);

            // Compute the Gaussian weights we're going to use
            gaussianFilter.ComputeWeight(5);
            // Load the effect, for render
            gaussianFilter.Effect = Content.Load<Effect>("Effects/GaussianFilter");

            gaussianFilter.SendParameter();

            #endregion


            #region GraphicDevice

            // Each target has one mip level, color format and the shared mst sample type; the
            // main, distortion and tsunami targets match the display size.
            mainrendertarget = new RenderTarget2D(GraphicsDevice, DISPLAYWIDTH, DISPLAYHEIGHT, 1, SurfaceFormat.Color, mst, 0);
            rendertone = new RenderTarget2D(GraphicsDevice, 256, 1, 1, SurfaceFormat.Color, mst, 0);
            reflecttarget = new RenderTarget2D(GraphicsDevice, 640, 360, 1, SurfaceFormat.Color, mst, 0);
            distortiontarget = new RenderTarget2D(GraphicsDevice, DISPLAYWIDTH, DISPLAYHEIGHT, 1, SurfaceFormat.Color, mst, 0);
            tsunamitarget = new RenderTarget2D(GraphicsDevice, DISPLAYWIDTH, DISPLAYHEIGHT, 1, SurfaceFormat.Color, mst, 0);

            // The ranking target is 1024 wide and 2048 pixels tall, and its depth
            // buffer is the same size.
            rankingtarget = new RenderTarget2D(GraphicsDevice, 1024, 2048, 1, SurfaceFormat.Color, mst, 0);
            rankingDepthBuffer = new DepthStencilBuffer(GraphicsDevice, 1024, 2048, DepthFormat.Depth24Stencil8, mst, 0);

            #endregion
            #region Particle

            // Spark resources: a position-color declaration, a vertex-colored BasicEffect and a
            // buffer for MAXSPARKS × 2 vertices, filled by initializevertexdata.
            vertexDeclaration = new VertexDeclaration(GraphicsDevice, VertexPositionColor.VertexElements);
            basicEffect = new BasicEffect(GraphicsDevice, null);
            basicEffect.VertexColorEnabled = true;
            sparksBuffer = new VertexBuffer(GraphicsDevice, VertexPositionColor.SizeInBytes * MAXSPARKS * 2, BufferUsage.None);
            initializevertexdata();

            #endregion
            #region Font
            // Get hold of the font
            Font = Content.Load<SpriteFont>("fonts/DefaultFont");

            // Get hold of a SpriteBatch for text
            FontWriter = new SpriteBatch(graphics.GraphicsDevice);

            fontArial = Content.Load<SpriteFont>("fonts/Arial");
            Pescadero = Content.Load<SpriteFont>("fonts/Pesca");
            Pescaderoitalic = Content.Load<SpriteFont>("fonts/Pescaitalic");
            PescaderoBig = Content.Load<SpriteFont>("fonts/Pescabig");
            PescaderoBold = Content.Load<SpriteFont>("fonts/Pescab");
            PescaderoBoldBig = Content.Load<SpriteFont>("fonts/Pescabbig");

            #endregion
            #region texture
            // Sphere that drawlightball uses to mark light positions.
            null_sphere = Content.Load<Model>("Models/etc/null_sphere");

            colorMap = Content.Load<Texture2D>("Textures/texture/ground");
            // Eleven maps; entry 0 loads the same stage 6 asset as entry 6.
            reflectionmap = new Texture2D[11];
            reflectionmap[0] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg6");

            reflectionmap[1] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg1");
            reflectionmap[2] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg2");
            reflectionmap[3] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg3");
            reflectionmap[4] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg4");
            reflectionmap[5] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg5");
            reflectionmap[6] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg6");
            reflectionmap[7] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg7");
            reflectionmap[8] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg8");
            reflectionmap[9] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg9");
            reflectionmap[10] = Content.Load<Texture2D>("Textures/texture/reflectionmap_stg10");

            posttex = Content.Load<Texture2D>("Textures/fullscreen/posttex");
            ebulletpic = Content.Load<Texture2D>("Textures/2d/ebullet");
            ebullet2pic = Content.Load<Texture2D>("Textures/2d/ebullet2");
            ebullet3pic = Content.Load<Texture2D>("Textures/2d/ebullet3");
            ebullet_revpic = Content.Load<Texture2D>("Textures/2d/ebullet_rev");
            ebullet_infpic = Content.Load<Texture2D>("Textures/2d/ebullet_inf");
            particle_blue = Content.Load<Texture2D>("Textures/2d/particle_blue");
            particle_orange = Content.Load<Texture2D>("Textures/2d/particle_orange");
            shotpic = Content.Load<Texture2D>("Textures/2d/shot");
            laser2pic = Content.Load<Texture2D>("Textures/2d/laser2");
            laseroriginpic = Content.Load<Texture2D>("Textures/2d/laserorigin");
            reflectshieldpic = Content.Load<Texture2D>("Textures/2d/reflectshield");
            itemglowpic = Content.Load<Texture2D>("Textures/2d/itemglow");
            jikiglowpic = Content.Load<Texture2D>("Textures/2d/jikiglow");
            revolvecirclepic = Content.Load<Texture2D>("Textures/2d/revolvecircle");
            revolvecirclepic2 = Content.Load<Texture2D>("Textures/2d/revolvecircle2");
            revolvecirclepic3 = Content.Load<Texture2D>("Textures/2d/revolvecircle3");
            distortionrainpic = Content.Load<Texture2D>("Textures/2d/distortion_rain");
            tsunamiMap = Content.Load<Texture2D>("Textures/2d/tsunami");
            scadjustcircle = Content.Load<Texture2D>("Textures/UI/scadjustcircle");
            rankingbg = Content.Load<Texture2D>("Textures/texture/rot_rankingtex");

            ringpic = Content.Load<Texture2D>("Textures/2d/ring");
            ringpic2 = Content.Load<Texture2D>("Textures/2d/ring2");
            glowpic = Content.Load<Texture2D>("Textures/2d/glow");
            fusepic[0] = Content.Load<Texture2D>("Textures/2d/fuse1");
            fusepic[1] = Content.Load<Texture2D>("Textures/2d/fuse2");
            fusepic[2] = Content.Load<Texture2D>("Textures/2d/fuse3");
            fusepic[3] = Content.Load<Texture2D>("Textures/2d/fuse4");
            fusepic[4] = Content.Load<Texture2D>("Textures/2d/fuse5");
            fusepic[5] = Content.Load<Texture2D>("Textures/2d/fuse6");

            lasergauge = Content.Load<Texture2D>("Textures/UI/lasergauge");
            hypergauge = Content.Load<Texture2D>("Textures/UI/hypergauge");
            rankgauge = Content.Load<Texture2D>("Textures/UI/rankgauge");
            rankgauge2 = Content.Load<Texture2D>("Textures/UI/rankgauge2");
            lifegauge = Content.Load<Texture2D>("Textures/UI/lifegauge");
            lifegauge2 = Content.Load<Texture2D>("Textures/UI/lifegauge2");
            colorcircle = Content.Load<Texture2D>("Textures/debug/colorcircle");
            colorcube = Content.Load<Texture2D>("Textures/debug/colorcube");
            colorcube2 = Content.Load<Texture2D>("Textures/debug/colorcube2");
            colorarrow = Content.Load<Texture2D>("Textures/debug/colorarrow");
            colorsight = Content.Load<Texture2D>("Textures/debug/colorsight");

            dot = Content.Load<Texture2D>("Textures/2d/dot");
            onepixel = Content.Load<Texture2D>("Textures/2d/onepixel");
            hittex = Content.Load<Texture2D>("Textures/debug/hit");
            
            for (int i = 0; i < 60; i++)
            {
                txd[i] = new Texture2D(graphics.GraphicsDevice, 256, 144);
            }

            #endregion
            #region effect

            currentEffect = Content.Load<Effect>("Effects/vshadow");
            seashader = Content.Load<Effect>("Effects/seashader");

            vcolor = Content.Load<Effect>("Effects/Constant");
            #endregion
            #region model

            // ModelAsset loads through the constructor's content manager, so its paths carry the
            // Content/ prefix.
            jikim = new ModelAsset(@"Content/Models/character/rot_jiki", content);
            ranking = new ModelAsset(@"Content/Models/etc/rot_ranking", content);
            #endregion
            #region animation

            LightsAndCam = new ModelAsset(@"Content/Models/camera/camera_fix", content);

            // Bone transforms are made absolute, so each bone's Translation is a world position.
            // The "cam" and "camlookat" bones become Position and Interest, replacing Initialize's
            // values; a missing bone name throws.
            Matrix[] matrixList = new Matrix[LightsAndCam.CrosswalkModel.Bones.Count];
            LightsAndCam.CrosswalkModel.CopyAbsoluteBoneTransformsTo(matrixList);
            Matrix camera_pos = matrixList[LightsAndCam.CrosswalkModel.Bones["cam"].Index];
            Matrix camera_target = matrixList[LightsAndCam.CrosswalkModel.Bones["camlookat"].Index];

            Position = camera_pos.Translation;
            Interest = camera_target.Translation;

            // With the requested 1280 × 720 back buffer this is about 1.778.
            camera.aspectRatio = (float)graphics.GraphicsDevice.Viewport.Width / (float)graphics.GraphicsDevice.Viewport.Height;


            #region tone curve
            // Identity curves with five points at 0, 0.25, 0.5, 0.75 and 1. transferdbdtogame(0,
            // 0) near the end of this method replaces them with the curves of preset [0][0].
            tonefx[0] = 0;
            tonefy[0] = 0;
            tonefx[1] = 0.25f;
            tonefy[1] = 0.25f;
            tonefx[2] = 0.5f;
            tonefy[2] = 0.5f;
            tonefx[3] = 0.75f;
            tonefy[3] = 0.75f;
            tonefx[4] = 1;
            tonefy[4] = 1;

            tonerx[0] = 0;
            tonery[0] = 0;
            tonerx[1] = 0.25f;
            tonery[1] = 0.25f;
            tonerx[2] = 0.5f;
            tonery[2] = 0.5f;
            tonerx[3] = 0.75f;
            tonery[3] = 0.75f;
            tonerx[4] = 1;
            tonery[4] = 1;

            tonegx[0] = 0;
            tonegy[0] = 0;
            tonegx[1] = 0.25f;
            tonegy[1] = 0.25f;
            tonegx[2] = 0.5f;
            tonegy[2] = 0.5f;
            tonegx[3] = 0.75f;
            tonegy[3] = 0.75f;
            tonegx[4] = 1;
            tonegy[4] = 1;

            tonebx[0] = 0;
            toneby[0] = 0;
            tonebx[1] = 0.25f;
            toneby[1] = 0.25f;
            tonebx[2] = 0.5f;
            toneby[2] = 0.5f;
            tonebx[3] = 0.75f;
            toneby[3] = 0.75f;
            tonebx[4] = 1;
            toneby[4] = 1;
            #endregion

            // Up-facing normal for the mirror plane; CreateReflectionMap supplies D.
            plane.Normal = new Vector3(0, 1, 0);
            

            maxbulletdestroyon1play = 0;
            maxbulletdestroyon1laser = 0;
            maxhyperuseon1play = 0;

            chr_hiscore = new char[10][];
            chr_scorename = new char[10][];
            chr_scoreinfo = new char[10][];

            chr_hiscore_end = new char[10][];
            chr_scorename_end = new char[10][];
            chr_scoreinfo_end = new char[10][];

            chr_globalhiscore = new char[MAXGLOBALRANKING][];
            chr_globalscorename = new char[MAXGLOBALRANKING][];
            chr_globalscoreinfo = new char[MAXGLOBALRANKING][];

            chr_globalhiscore_end = new char[MAXGLOBALRANKING][];
            chr_globalscorename_end = new char[MAXGLOBALRANKING][];
            chr_globalscoreinfo_end = new char[MAXGLOBALRANKING][];

            // Table sizes: 10001 four-digit entries, 1001 plain entries and 1610 multiplier
            // entries.
            chr_number = new char[10001][];
            chr_number2 = new char[1001][];
            chr_multi = new char[1610][];
            string s;

            for (int i = 0; i < 10001; i++)
            {
                // Pads to four digits: 7 gives "0007", 42 gives "0042", 512 gives "0512", 1234
                // stays "1234", and 10000 keeps all five digits.
                if (i < 10)
                {
                    s = "000"+i.ToString();
                    chr_number[i] = s.ToCharArray();
                }
                else if (i < 100)
                {
                    s = "00" + i.ToString();
                    chr_number[i] = s.ToCharArray();
                }
                else if (i < 1000)
                {
                    s = "0" + i.ToString();
                    chr_number[i] = s.ToCharArray();
                }
                else
                    chr_number[i] = i.ToString().ToCharArray();

            }

            // Plain text for 0 to 1000, so 7 gives "7".
            for (int i = 0; i < 1001; i++)
            {
                chr_number2[i] = i.ToString().ToCharArray();
            }

            // Prefixes x, so 15 gives "x15".
            for (int i = 0; i < 1610; i++)
            {
                s = "x"+i.ToString();
                chr_multi[i] = s.ToCharArray();
            }

            // Default save data, written before any stored data is read.
            saveData.savedataversion = gameversion;
            saveData.playtime_arcade = 0;
            saveData.playtime_endless = 0;
            saveData.playcount_arcade = 0;
            saveData.playcount_endless = 0;

            saveData.hidan = 0;
            saveData.vibration = 0.5f;
            if (DEBUGMODE)
                saveData.vibration = 0.0f;
            saveData.camerafx = 1.0f;

            saveData.bgbright = 1.0f;
            saveData.volume_bgm = 0.6f;
            saveData.volume_se = 0.6f;
            saveData.windowposx = 0;
            saveData.windowposy = 0;
            saveData.windowsizex = 100;
            saveData.windowsizey = 100;
            saveData.showscore = true;
            saveData.showmultiplier = true;
            saveData.showrank = true;
            saveData.showlasermultiplier = true;
            saveData.unrotatebg = false;
            if (DEBUGMODE)
            {
                saveData.showmultiplier = true;
                saveData.showrank = true;
                saveData.showlasermultiplier = true;
            }
            saveData.multiwindow = false;
            saveData.multirandom = 0;
            
            // 20 + 1 entries, so valid indexes run from 0 to 20; the loop below clears all 21.
            saveData.jissekiflag = new bool[20 + 1];
            saveData.jisseki = new int[20 + 1];


            // Local tables hold 10 rows and global tables MAXGLOBALRANKING rows; the receive
            // buffers match the global size.
            saveData.hiscore = new int[10];
            saveData.scorename = new string[10];
            saveData.scoreinfo = new string[10];
            saveData.globalhiscore = new int[MAXGLOBALRANKING];
            saveData.globalscorename = new string[MAXGLOBALRANKING];
            saveData.globalscoreinfo = new string[MAXGLOBALRANKING];

            saveData.hiscore_end = new int[10];
            saveData.scorename_end = new string[10];
            saveData.scoreinfo_end = new string[10];
            saveData.globalhiscore_end = new int[MAXGLOBALRANKING];
            saveData.globalscorename_end = new string[MAXGLOBALRANKING];
            saveData.globalscoreinfo_end = new string[MAXGLOBALRANKING];

            hiscorereceive = new int[MAXGLOBALRANKING];
            scorenamereceive = new string[MAXGLOBALRANKING];
            scoreinforeceive = new string[MAXGLOBALRANKING];

            hiscorereceive_end = new int[MAXGLOBALRANKING];
            scorenamereceive_end = new string[MAXGLOBALRANKING];
            scoreinforeceive_end = new string[MAXGLOBALRANKING];
            

            #region key config
            // Default button numbers for the key config.
            saveData.SHOTBUTTON=3;
            saveData.LASERBUTTON=2;
            saveData.OVERDRIVEBUTTON=0;
            saveData.REVOLVELBUTTON=4;
            saveData.REVOLVERBUTTON=5;
            saveData.STARTBUTTON=9;
            #endregion

            #region Beat Flag
            saveData.bossbeatflagshort = new bool[5];
            saveData.bossbeatflaginfinite = new bool[5];
            saveData.enemybeatflaginfinite = new bool[10];
            for (int i = 0; i < 5; i++)
            {
                saveData.bossbeatflagshort[i] = false;
                saveData.bossbeatflaginfinite[i] = false;
            }
            for (int i = 0; i < 10; i++)
            {
                saveData.enemybeatflaginfinite[i] = false;
            }
            #endregion

            #region ジッセキ
            for (int i = 0; i < 20 + 1; i++)
            {
                saveData.jissekiflag[i] = false;
                saveData.jisseki[i] = 0;
            }

            #endregion
            // Default local scores fall by 100000 per row, from 1000000 for row 0 to 100000 for
            // row 9, with names numbered 1 to 10.
            for (int i = 0; i < 10; i++)
            {
                saveData.hiscore[i] = 1000000 - (i * 100000);
                saveData.scorename[i] = "rev360_" + (i + 1);
                saveData.scoreinfo[i] = "Rank " + "1.0" + " " + "2010/12/22" + " " + "00:00:00";

                saveData.hiscore_end[i] = 1000000 - (i * 100000);
                saveData.scorename_end[i] = "rev360_" + (i + 1);
                saveData.scoreinfo_end[i] = "WAVE " + "10" + " " + "2010/12/22" + " " + "00:00:00";
            }

            // Default global scores fall by 1000 per row, from 1000000 for row 0 to 1000 for row
            // 999.
            for (int i = 0; i < MAXGLOBALRANKING; i++)
            {
                saveData.globalhiscore[i] = 1000000 - (1000 * i);
                saveData.globalscorename[i] = "pcrev360_" + (i + 1);
                saveData.globalscoreinfo[i] = "Rank " + "1.0" + " " + "2010/12/22" + " " + "00:00:00";

                saveData.globalhiscore_end[i] = 1000000 - (1000 * i);
                saveData.globalscorename_end[i] = "pcrev360_" + (i + 1);
                saveData.globalscoreinfo_end[i] = "WAVE " + "10" + " " + "2010/12/22" + " " + "00:00:00";

                saveData.globalhiscore[i] = 1000000 - (1000 * i);
                saveData.globalscorename[i] = "rev360_" + (i + 1);

                saveData.globalhiscore_end[i] = 1000000 - (1000 * i);
                saveData.globalscorename_end[i] = "rev360_" + (i + 1);
            }

            // Room for 100 friend gamertags.
            friendgamertag = new string[100];

            #endregion
            #region debugmenu data
            // Allocates the preset grid; initdebugmenudata below fills each cell with its own
            // arrays.
            dbd.dbd = new DebugMenuDataUnique[MAXSTAGE][];

            for (int i = 0; i < MAXSTAGE; i++)
            {
                dbd.dbd[i] = new DebugMenuDataUnique[MAXSECTOR];
            }

            dbd.mat = new MaterialData[MAXMATERIAL1][];

            for (int i = 0; i < MAXMATERIAL1; i++)
            {
                dbd.mat[i] = new MaterialData[MAXMATERIAL2];
            }

            // dbdtmp starts with null arrays; initdbdtmp below allocates them, which copydbd and
            // pastedbd need.
            dbdtmp = new DebugMenuDataUnique();

            stageduration = new int[11];
            stageduration[0] = 0;
            stageduration[1] = 0;
            random10 = new int[10];
            stageduration[2] = 1480;
            stageduration[3] = 2920;
            stageduration[4] = 4360;
            stageduration[5] = 5800;
            stageduration[6] = 7240;
            stageduration[7] = 8680;
            stageduration[8] = 193500;
            stageduration[9] = 193500;
            stageduration[10] = 193500;

            // The defaults are built first, so storage.LoadDebugMenuData, further down, starts
            // from complete presets and a complete clipboard.
            initdebugmenudata();
            initdbdtmp();

            #endregion

            #region Sound Initialize

            // The late sound assets load here only when starting straight in play. Otherwise
            // Update loads them on the sixth DEVLOGO update, when gamecnt reads 5.
            snd.load(content);

            if (gotoingame)
                snd.loadafter(content);

            #endregion
            #region Jiki Initialize

            jiki = new Jiki();

            #endregion
            #region BG Initialize

            // Same deferral for the background assets.
            bg.load(content);
            if (gotoingame)
                bg.loadafter(content);

            #endregion
            #region Ehc Initialize

            camera.load(content);
            enm.load(content);

            #endregion
            #region Boss Initialize

            bsm.load(content);

            #endregion
            #region random data

            rndf = new float[10000];
            for (int i = 0; i < 10000; i++)
            {
                rndf[i] = (float)rnd.NextDouble();
            }

            #endregion

            #region オクトリー

            //Set dimensions of sandbox
            float Size = 100.0f;
            Sandbox.Min.X = Size * -0.5f * AspectRatio;
            Sandbox.Min.Y = Size * -0.5f;
            Sandbox.Min.Z = Size * -0.5f;
            Sandbox.Max.X = Size * 0.5f * AspectRatio;
            Sandbox.Max.Y = Size * 0.5f;
            Sandbox.Max.Z = Size * 0.5f;
            #endregion
            #region Instanced Model Initialize
            // Bullet instances use hardware instancing with ObjectInstanceVertex elements, and the
            // buffer holds MaxGameObjectCount objects.
            instancedModel = Content.Load<InstancedModel>("Models/instance/instance_triangle");
            instancedModel.SetInstancingTechnique(InstancingTechnique.Instancing, ObjectInstanceVertex.VertexElements);

            instanceVB = new WritableVertexBuffer(GraphicsDevice, GameObject.SizeInBytes * MaxGameObjectCount, 3);
            
            // Allocates gameObjects, which CreateGameObjects needs before its first call.
            InitializeGameObjects();
            #endregion
            #region Instanced Model Initialize_item

            // Loads a different item model when the day of the year equals valentineday (45).
            if (stg.day == stg.valentineday)
            {
                instancedModel_item = Content.Load<InstancedModel>("Models/instance/choco");    
            }
            else
            {
                instancedModel_item = Content.Load<InstancedModel>("Models/instance/item3");
            }
            // Items use the same instancing setup, with a buffer of MaxGameObjectCount_item
            // objects.
            instancedModel_item.SetInstancingTechnique(InstancingTechnique.Instancing, ObjectInstanceVertex.VertexElements);

            instanceVB_item = new WritableVertexBuffer(GraphicsDevice, GameObject.SizeInBytes * MaxGameObjectCount_item, 3);
            InitializeGameObjects_item();
            #endregion


            #region other init

            blendarray[0] = Blend.BlendFactor;
            blendarray[1] = Blend.BothInverseSourceAlpha;
            blendarray[2] = Blend.BothSourceAlpha;
            blendarray[3] = Blend.DestinationAlpha;
            blendarray[4] = Blend.DestinationColor;
            blendarray[5] = Blend.InverseBlendFactor;
            blendarray[6] = Blend.InverseDestinationAlpha;
            blendarray[7] = Blend.InverseDestinationColor;
            blendarray[8] = Blend.InverseSourceAlpha;
            blendarray[9] = Blend.InverseSourceColor;
            blendarray[10] = Blend.One;
            blendarray[11] = Blend.SourceAlpha;
            blendarray[12] = Blend.SourceAlphaSaturation;
            blendarray[13] = Blend.SourceColor;
            blendarray[14] = Blend.Zero;

            blendfunctionarray[0] = BlendFunction.Add;
            blendfunctionarray[1] = BlendFunction.Max;
            blendfunctionarray[2] = BlendFunction.Min;
            blendfunctionarray[3] = BlendFunction.ReverseSubtract;
            blendfunctionarray[4] = BlendFunction.Subtract;
            #endregion
            #region storage

            
            // Runs after the defaults are in place. Then preset [0][0] is applied to the live
            // lighting and tone arrays, and the preset for currentstagerot and gsys.wavesector is
            // applied to bloom.
            storage.LoadDebugMenuData();

            transferdbdtogame(0, 0);
            setbloomdata();
            #endregion

            network.initialize(graphics.GraphicsDevice);

            Guide.NotificationPosition = NotificationPosition.BottomRight;


            // Direct start: sets INGAME, picks ENDLESS when gotoinfinite is set, zeros the
            // counters and raises stagechangeflag, so the first Update reinitializes the managers
            // before play.
            if (gotoingame)
            {
                gamemode = GAMEMODE.INGAME;

                if (gotoinfinite)
                {
                    gametype = GAMETYPE.ENDLESS;
                }

                gamemodecnt = 0;
                gamecnt = 0;
                stagechangeflag = true;
                userinterface.gotoingame = false;

                func.randomize10();

                snd.bgmplay();
            }
        }

        protected override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Worker loop: it spins until the main thread sets threadcntitem to 1, does one frame of
        /// work, then clears the flag. It ends only when multithread turns false.
        /// </summary>
        void itemthread()
        {
            // Pins this worker to hardware thread 5. bulletthread uses 3 and idlethread 4, while
            // networkthread and savethread also use 5.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 5 });
            // The loop spins without sleeping, keeping its hardware thread busy between frames.
            while (multithread)
            {
                if (threadcntitem == 1)
                {
                    if (gameObjectCount_item > 0)
                        UpdateGameObjects_item(dt);

                    // ARCADE collects once near the end of a stage. ENDLESS collects when
                    // stagewarpcnt reads 50 on a wave where wave % 5 is 1; bulletthread uses wave
                    // % 5 == 0, so the two collections fall on different waves, such as 11 and 10.
                    if (gametype == GAMETYPE.ARCADE)
                    {
                        // Forces a collection on one chosen frame near a stage's end, so the pause
                        // falls at a quiet moment. The frame is one step before stage4 ends,
                        // where the next stage's duration begins.
                        if (stagecnt + 1 == stageduration[(int)currentstagerot + 1] && currentstagerot == ROTSTAGE.STAGE4)
                            GC.Collect();
                    }
                    else if (stg.stagewarpcnt == 50 && stg.gsys.wave % 5 == 1)
                        GC.Collect();

                    // Clearing the flag releases the main thread's SpinUntil once threadcnt is 0
                    // as well.
                    threadcntitem = 0;
                }
            }
            // Cleared on exit so Update can start new workers later.
            multithreadrun = false;
        }
        /// <summary>
        /// Bullet worker: the same handshake as itemthread but on threadcnt, updating gameObjects
        /// with the dt set before each release.
        /// </summary>
        void bulletthread()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 3 });
            while (multithread)
            {
                if (threadcnt == 1)
                {
                    if (gameObjectCount > 0)
                        UpdateGameObjects(dt);

                    if (gametype == GAMETYPE.ARCADE)
                    {
                        // Collects two steps before STAGE3 or STAGE6 ends. For STAGE3 the limit is
                        // stageduration[4] = 4360, so the collection runs when stagecnt is 4358.
                        if (stagecnt + 2 == stageduration[(int)currentstagerot + 1] && (currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE6))
                            GC.Collect();
                    }
                    else if (stg.stagewarpcnt == 50 && stg.gsys.wave % 5 == 0)
                        GC.Collect();

                    threadcnt = 0;
                }
            }
            multithreadrun = false;
        }
        /// <summary>
        /// Acknowledges each threadcnt request without doing any work, on hardware thread 4.
        /// </summary>
        void idlethread()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            while (multithread)
            {
                if (threadcnt == 1)
                {
                    threadcnt = 0;
                }
            }
            multithreadrun = false;
        }
        /// <summary>
        /// Network worker for RANKING. Each released frame runs the same network update and ranking
        /// sort that Update runs when multithread is off.
        /// </summary>
        void networkthread()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 5 });
            // The GameTime reference is taken once when the thread starts and passed unchanged to
            // every network.Update call.
            GameTime gameTime = ggametime;
            while (multithread)
            {
                if (threadcnt == 1)
                {
                    #region network

                    if (networkflag)
                    {
                        network.Update(gameTime);

                        if (globalrankingsortflag)
                        {
                            func.globalrankinchecklist();
                            func.globalrankinchecklist_end();
                            func.rankingtochar();
                            network.updated();
                            network.exitflag = true;
                            userinterface.rankingredrawflag = 2;
                        }
                    }

                    #endregion

                    threadcnt = 0;
                }
            }
            multithreadrun = false;
        }
        /// <summary>
        /// Runs once, not in a loop. The main thread sets threadcntsave to 1 before it starts
        /// the thread.
        /// </summary>
        void savethread()
        {
            // Runs one save on hardware thread 5, then clears multithreadrunsave so Update may
            // start the next save.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 5 });
            if (threadcntsave == 1)
            {
                storage.SaveGameDataPre();

                threadcntsave = 0;
            }
            multithreadrunsave = false;
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // One frame of logic. Device and loading chores come first, then input,
            // gsys.update_all and the stage reset. Then come the mode-specific steps and the
            // in-game step with the worker handoff, followed by saving, menu camera work, pause
            // bloom, the debug-menu save and exit handling. Last come the previous-input snapshot
            // and the component update. This first step syncs the window's fullscreen state to the
            // flag on PC and requests two frames of tone-map redraw.
            if (PC)
            {
                if (fullscreen == true && graphics.IsFullScreen == false)
                {
                    graphics.ToggleFullScreen();
                    tonecurvecnt = 2;
                }
                
                if (fullscreen == false && graphics.IsFullScreen == true)
                {
                    graphics.ToggleFullScreen();
                    tonecurvecnt = 2;
                }
            }
            // gamecnt is incremented later in Update, so this test passes only on the sixth
            // DEVLOGO Update, and each deferred load runs at most once from here.
            if (gamemode == GAMEMODE.DEVLOGO && bg.bgmodelloaded == false && gamecnt == 5)
            {
                bg.loadafter(content);
            }

            if (gamemode == GAMEMODE.DEVLOGO && snd.soundloaded == false && gamecnt == 5)
            {
                snd.loadafter(content);
            }

            // A 1/60 s frame with PlaybackSpeedDivider 2 gives 1/120 s.
            ElapsedTime = TimeSpan.FromTicks(gameTime.ElapsedGameTime.Ticks / PlaybackSpeedDivider);

            if (DEBUGMODE)
                current_mouse = Mouse.GetState();

            #region vibration

            // The current levels are sent before they decay, so a level set during this frame
            // reaches the pad at full strength once.
            GamePad.SetVibration(controllingPlayer, vib_left * saveData.vibration, vib_right * saveData.vibration);
            vib_left -= 0.1f;
            vib_right -= 0.1f;
            if (vib_left < 0)
                vib_left = 0;
            if (vib_right < 0)
                vib_right = 0;

            #endregion

            #region check signin state in pretitle

            if (gamemode==GAMEMODE.PRETITLE && check_signin)
                network.checksigninpretitle();

            #endregion
            #region check signin state during the game

            // Sign-in is checked on every Update except in PRETITLE and DEVLOGO.
            if (gamemode != GAMEMODE.PRETITLE && gamemode!=GAMEMODE.DEVLOGO)
                network.checksigniningame();

            #endregion
            #region check storage device
            
            if (check_storage)
                storage.LoadGameDataPre();

            #endregion

            if (storagemessagecnt > 0)
                storagemessagecnt--;

            gamecnt++;

            #region input control

            hitcnt = 0;
            
            gamePadState = GamePad.GetState(controllingPlayer);
            keyboardState = Keyboard.GetState();

            // keymanager sees the new states while prevkeyboardState and prevgamePadState still
            // hold last frame's states.
            keymanager.update(gamePadState, keyboardState);

            ggametime = gameTime;


            #endregion

            gsys.update_all();

            #region stage prepare

            // Stage reset: enm and bsm content is reloaded as well as reinitialized, and
            // setbloomdata applies the preset for the current stage and sector.
            if (stagechangeflag)
            {
                jiki.initialize();
                shm.initialize();
                enm.initialize();
                enm.load(content);
                bsm.initialize();
                bsm.load(content);
                ebm.initialize();
                efm.initialize();

                setbloomdata();

                stagechangeflag = false;
                ecnt = 0;
                stagecnt = 0;
                zonecnt = 0;
            }
            #endregion

            #region network

            // Single-threaded fallback for networkthread's work, so the ranking sort runs once per
            // frame either way; it does not run on PC.
            if (gamemode == GAMEMODE.RANKING && !PC)
            {
                if (multithread == false)
                {
                    if (networkflag)
                    {
                        network.Update(gameTime);

                        if (globalrankingsortflag)
                        {
                            func.globalrankinchecklist();
                            func.globalrankinchecklist_end();
                            func.rankingtochar();
                            network.updated();
                            network.exitflag = true;
                            userinterface.rankingredrawflag = 2;
                        }
                    }
                }

                if (servercnt > 0)
                    servercnt--;
            }

            #endregion

            #region ゲーム内

            if (gamemode == GAMEMODE.INGAME && gametype == GAMETYPE.ARCADE && !PAUSE)
            {
                gsys.updatestage_shortrange();
            }



            #endregion
            #region ゲーム内 無限モード

            if (gamemode == GAMEMODE.INGAME && gametype == GAMETYPE.ENDLESS && !PAUSE)
            {
                gsys.updatestage_infiniterange();
            }

            #endregion

            #region 先読み

            // Reapplies preset [0][0] every frame in these menu modes, keeping the live lighting,
            // tone and bloom on it.
            if (gamemode == GAMEMODE.TITLE || gamemode == GAMEMODE.PRETITLE || gamemode == GAMEMODE.OPTION)
            {
                transferdbdtogame(0, 0);
            }

            #endregion
            light.update();

            if (debugpause && PAUSE)
            {
                func.tonecurveupdate();
            }

            // In-game step: skipped while paused or while a stage change is still pending.
            if (gamemode == GAMEMODE.INGAME && !stagechangeflag && !PAUSE)
            {

                // The stage timers stop under debugpause or debugcamera, which also holds back the
                // worker collections tied to stagecnt.
                if (!debugpause && !debugcamera)
                {
                    stagecnt++;
                    zonecnt++;
                }

                gsys.update_ingame();

                // Playtime counts in-game Update calls, not seconds.
                if (PAUSE == false)
                {
                    if (gametype == GAMETYPE.ARCADE)
                        saveData.playtime_arcade++;
                    if (gametype == GAMETYPE.ENDLESS)
                        saveData.playtime_endless++;
                }

                if (tonecurvecnt > 0)
                    tonecurvecnt--;

                if (stagewarpcnt > 0 && jiki.life > 0 && !debugcamera)
                {
                    stagewarpcnt--;
                }
                // In ENDLESS beyond wave 100 the countdown runs twice per frame, so 50 steps take
                // 25 frames.
                if (stagewarpcnt > 0 && jiki.life > 0 && gametype == GAMETYPE.ENDLESS && gsys.wave > 100 && !debugcamera)
                {
                    stagewarpcnt--;
                }

                camera.draw();
                world = camera.world;
                view = camera.view;
                projection = camera.projection;
                // The projection is rebuilt from camera.perspectiveratio in degrees with a far
                // plane of 3000; a value of 45 gives π/4.
                projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(camera.perspectiveratio), (float)graphics.GraphicsDevice.Viewport.Width / (float)graphics.GraphicsDevice.Viewport.Height, 0.1f, 3000f);

                // The background projection uses a far plane of 22000, reaching far beyond the
                // 3000 of the foreground projection.
                projectionbg = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(camera.perspectiveratiobg), (float)graphics.GraphicsDevice.Viewport.Width / (float)graphics.GraphicsDevice.Viewport.Height, 0.1f, 22000f);
                // Runs before the enemy, bullet, shot and jiki updates below, so any positions it
                // reads are those left by the previous frame's updates.
                jiki.collisioncheck();

                // Debug toggle. Turning multithread off lets the workers leave their loops, and
                // the single-thread updates below take over.
                if (DEBUGMODE && pad.Y > 0 && pad.A == 1)
                    multithread = !multithread;

                snd.update();
                camera.update();

                if (debugcamera)
                    UpdateCamera(gameTime);

                light.dfog = func.ComputeFogCoord(light.dfog_near, light.dfog_far);
                light.hfog = func.ComputeFogCoord(light.hfog_near, light.hfog_far);

                // Enemy births stop under debug pause or the debug camera; boss births do not.
                if (!debugpause && !debugcamera)
                    enm.birthcheck();
                bsm.birthcheck();

                enm.update();
                ebm.update();
                bg.update();
                bsm.update();
                #region process

                if (gsys.lasercnt > 0)
                    jiki.laser();
                shm.update();
                itm.update();
                jiki.update();
                if (jiki.life > 0)
                    jiki.moving();

                if(efm.sparkscnt==0)
                    efm.sparkaddpoint=0;
                efm.update();

                // During an ARCADE warp, 110 objects spawn per frame. With no expiries the
                // 12288-slot pool fills within 112 frames, and CreateGameObjects then drops the
                // requests.
                if (gametype == GAMETYPE.ARCADE && stagewarpcnt > 0)
                {
                    for (int i = 0; i < 110; i++)
                        CreateGameObjects(func.RandomPointOnCircle(), 2);
                }

                // Per frame: 4 fire particles except in STAGE5, STAGE6 and STAGE10, 5 sakura
                // particles in STAGE10, and rain in STAGE5.
                if (stg.PARTICLEFLAG)
                {
                    if(currentstagerot!=ROTSTAGE.STAGE5 && currentstagerot!=ROTSTAGE.STAGE6 && currentstagerot!=ROTSTAGE.STAGE10)
                        UpdateFire();
                    if (currentstagerot==ROTSTAGE.STAGE10)
                        UpdateSakura();
                    if (currentstagerot == ROTSTAGE.STAGE5)
                        efm.createrain();
                    UpdateProjectiles(gameTime);
                }

                #endregion
                if (gamecnt < 10 || tonecurvecnt > 0 || debugpause)
                {
                    func.tonecurveupdate();
                }

                #region 3D Scene Update

                // Animations 1 and 2 are set to play once on every frame, so jikim needs at least
                // three animations.
                jikim.Animations[1].Loop = false;
                jikim.Animations[2].Loop = false;

                // dt must be set before the workers are released below, since they read it.
                dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

                #region Update GameObjects
                // Without workers, the instance updates run here on the main thread.
                if (multithread == false)
                {
                    if (gameObjectCount > 0)
                        UpdateGameObjects(dt);

                    if (gameObjectCount_item > 0)
                        UpdateGameObjects_item(dt);
                }
                #endregion

                #region 描画準備（弾の移動）

                #region マルチスレッド
                // Starts the item and bullet workers once; multithreadrun blocks further starts
                // until a worker exits.
                if (multithread == true && multithreadrun == false)
                {
                    Thread itemworker = new Thread(new ThreadStart(itemthread));
                    itemworker.Start();

                    Thread bulletworker = new Thread(new ThreadStart(bulletthread));
                    bulletworker.Start();

                    multithreadrun = true;
                }
                // Releases the spinning workers for this frame's work, each with its own flag, and
                // waits for both before the frame goes on to create and draw objects.
                if (multithread == true)
                {
                    threadcntitem = 1;
                    threadcnt = 1;
                    SpinWait.SpinUntil(() => threadcnt == 0 && threadcntitem == 0);
                }


                #endregion

                #endregion

                #endregion
            }

            #region storage atai nozokou

            // A pending save is handed to savethread only while no save is in flight. saveflag
            // stays set until then, so the request is retried each frame.
            if (saveflag)
            {
                multithread = true;
                if (multithread == true)
                {
                    if (multithreadrunsave == false)
                    {
                        storagemessagecnt = 60;
                        Thread saveworker = new Thread(new ThreadStart(savethread));
                        threadcntsave = 1;
                        saveworker.Start();
                        multithreadrunsave = true;

                        saveflag = false;
                    }
                }
                else
                {
                    storage.SaveGameDataPre();
                }

                if (multithread == true)
                    threadcntsave = 1;
            }


            #endregion
            #region ランキング表示ゲーム内じゃない

            // Starts networkthread once in RANKING and releases it every frame; the main thread
            // does not wait for it, so the network work overlaps the rest of the frame.
            if (gamemode == GAMEMODE.RANKING)
            {
                #region マルチスレッド
                if (multithread == true && multithreadrun == false)
                {
                    Thread networkworker = new Thread(new ThreadStart(networkthread));
                    networkworker.Start();
                    multithreadrun = true;
                }
                if (multithread == true)
                    threadcnt = 1;


                #endregion
            }

            #endregion

            #region title , ranking , option

            // Menu-mode camera work: the background field of view is forced to 90 with a far plane
            // of 20000, and the fog and tone tables are refreshed each frame.
            if (gamemode == GAMEMODE.TITLE || gamemode == GAMEMODE.PRETITLE || gamemode == GAMEMODE.RANKING || gamemode == GAMEMODE.OPTION || gamemode == GAMEMODE.GALLERY || gamemode == GAMEMODE.CREDIT || gamemode == GAMEMODE.HOWTOPLAY || gamemode == GAMEMODE.GAMEOVER)
            {
                if (DEBUGMODE)
                    keymanager.update_debug(gamePadState, keyboardState);

                camera.perspectiveratiobg = 90;
                if (saveData.bgbright < 0.7f)
                    saveData.bgbright = 1;

                camera.draw();
                world = camera.world;
                view = camera.view;
                projection = camera.projection;
                projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(camera.perspectiveratio), (float)graphics.GraphicsDevice.Viewport.Width / (float)graphics.GraphicsDevice.Viewport.Height, 0.1f, 3000f);

                projectionbg = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(camera.perspectiveratiobg), (float)graphics.GraphicsDevice.Viewport.Width / (float)graphics.GraphicsDevice.Viewport.Height, 0.1f, 20000f);

                camera.update();

                if (debugcamera)
                    UpdateCamera(gameTime);

                light.dfog = func.ComputeFogCoord(light.dfog_near, light.dfog_far);
                light.hfog = func.ComputeFogCoord(light.hfog_near, light.hfog_far);

                func.tonecurveupdate();
                dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            }
            #endregion

            #region pause

            // Outside DEBUGMODE, the pause replaces the live bloom values each frame. Later calls
            // to setbloomdata, transferdbdtogame or lerpdebugdata write them again.
            if (stg.PAUSE == true && DEBUGMODE == false)
            {
                gBloomThreshold = 0.1f;
                gBlurAmount = 2.4f;
                gBloomIntensity = 1.5f;
                gBaseIntensity = 0;
                gBloomSaturation = 0.4f;
                gBaseSaturation = 0.0f;
            }

            #endregion

            #region debug menu

            // The dataStatus test comes first, so result is touched only during a debug-menu save.
            // A cancelled selector returns no device and ends in "error".
            if (dataStatus == "debugmenusave" && result.IsCompleted)
            {
                storageDevice = Guide.EndShowStorageDeviceSelector(result);
                if (storageDevice != null && storageDevice.IsConnected)
                {
                    storage.SaveDebugMenuData(storageDevice);
                    dataStatus = "saved";
                }
                else
                {
                    //user canceled
                    dataStatus = "error";
                }
            }
            #endregion
            // The first Escape press or UI exit only sets endgameflag. The next one stops the
            // workers, closes the network and exits. A held Escape counts once.
            if ((keyboardState.IsKeyDown(Keys.Escape) && prevkeyboardState.IsKeyUp(Keys.Escape)) || userinterface.exitflag)
            {
                // Clearing multithread first lets the spinning workers leave their loops before
                // the game exits.
                if (endgameflag)
                {
                    multithread = false;
                    network.endnetwork();
                    this.Exit();
                }
                else
                {
                    endgameflag = true;
                }
            }

            #region OPTIONAL: Capture frame time

            stopwatch.Reset();
            stopwatch.Start();

            #endregion

            // The sound engine is not updated during DEVLOGO.
            if (gamemode != GAMEMODE.DEVLOGO)
                snd.engine.Update();

            prevkeyboardState = keyboardState;
            prevgamePadState = gamePadState;
            // The component updates run after this frame's game logic.
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws a frame in the modes that show the scene. Offscreen targets come first: the tone
        /// map, tsunami map, distortion map and ranking drawing. The back buffer then gets the
        /// reflection pass, scene, sky, ranking model, debug light balls, alpha models, sparks and
        /// sprite text, and base.Draw draws the components over it.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            if (gamemode == GAMEMODE.INGAME || gamemode == GAMEMODE.TITLE || gamemode == GAMEMODE.PRETITLE || gamemode == GAMEMODE.OPTION || gamemode == GAMEMODE.RANKING || gamemode == GAMEMODE.GALLERY || gamemode == GAMEMODE.CREDIT || gamemode == GAMEMODE.HOWTOPLAY)
            {
                if (gamemode == GAMEMODE.INGAME && saveData.multiwindow)
                    multiwindowmode = true;
                else
                    multiwindowmode = false;

                camera.viewport = GraphicsDevice.Viewport;

                if (PARTICLEFLAG)
                    sendtoparticle();

                // The lens flare uses the same view choice as the background particles and the
                // water.
                if (saveData.unrotatebg)
                    lensFlare.View = camera.view2;
                else
                    lensFlare.View = view;
                lensFlare.Projection = projectionbg;

                if (!PAUSE)
                    TotalElapsedFrames++;

                drawtonecurvemap();

                #region distortion birth

                // Distortion births, made only while not paused in STAGE3 and STAGE10. Each takes
                // the first slot whose life is 0 and is centred at (640, 360), half of 1280 × 720.
                // Laser counts divisible by 10 give a type 2 wave with life 128, and a laser count
                // of 24 gives a type 3 ring of size 0.1. Bomb counts ending in 1, such as 21 and
                // 11, give a type 3 ring of size 0.
                if ((currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE10) && !PAUSE)
                {
                    if (gsys.lasercnt > 0 && gsys.lasercnt % 10 == 0)
                    {
                        int free = 0;
                        while (efm.distortion[free].life != 0)
                            free++;
                        efm.distortion[free].spos = new Vector3(640, 360, 0);
                        efm.distortion[free].size = 0;
                        efm.distortion[free].life = 128;
                        efm.distortion[free].type = 2;
                    }
                    if (gsys.lasercnt == 24)
                    {
                        int free = 0;
                        while (efm.distortion[free].life != 0)
                            free++;
                        efm.distortion[free].spos = new Vector3(640, 360, 0);
                        efm.distortion[free].size = 0.1f;
                        efm.distortion[free].life = 64;
                        efm.distortion[free].type = 3;
                    }
                    if (gsys.bombcnt > 0 && gsys.bombcnt % 10 == 1)
                    {
                        int free = 0;
                        while (efm.distortion[free].life != 0)
                            free++;
                        efm.distortion[free].spos = new Vector3(640, 360, 0);
                        efm.distortion[free].size = 0;
                        efm.distortion[free].life = 64;
                        efm.distortion[free].type = 3;
                    }
                }

                #endregion

                #region tsunami map

                // Tsunami map: type 2 effects draw two strips that move apart by 256 − 2 × life
                // pixels from the centre, each 512 × 32 source drawn at scale 2. At life 100 the
                // strips sit 56 pixels above and below with alpha 200; type 3 effects draw a ring.
                if (currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE10)
                {
                    GraphicsDevice.SetRenderTarget(0, tsunamitarget);
                    GraphicsDevice.Clear(new Color(128, 128, 255, 255));
                    spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None);
                    for (int i = 0; i < MAXDISTORTION; i++)
                    {
                        if (efm.distortion[i].life <= 0)
                            continue;

                        if (efm.distortion[i].type == 2)
                        {
                            float wave = 256f - efm.distortion[i].life * 2f;
                            Color wavecolor = new Color(255, 255, 255, (byte)(efm.distortion[i].life * 2));
                            spriteBatch.Draw(tsunamiMap, new Vector2(efm.distortion[i].spos.X, efm.distortion[i].spos.Y + wave), new Rectangle(0, 0, 512, 32), wavecolor, 0, new Vector2(256, 16), 2f, SpriteEffects.None, 0);
                            spriteBatch.Draw(tsunamiMap, new Vector2(efm.distortion[i].spos.X, efm.distortion[i].spos.Y - wave), new Rectangle(0, 0, 512, 32), wavecolor, 0, new Vector2(256, 16), 2f, SpriteEffects.None, 0);
                        }
                        if (efm.distortion[i].type == 3)
                        {
                            // Ring alpha is life × 4, so a life of 32 gives 128.
                            spriteBatch.Draw(revolvecirclepic, new Vector2(efm.distortion[i].spos.X, efm.distortion[i].spos.Y), new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (byte)(efm.distortion[i].life * 4)), 0, new Vector2(256, 256), efm.distortion[i].size, SpriteEffects.None, 0);
                        }
                    }
                    spriteBatch.End();
                }

                #endregion

                #region distortion map

                // Distortion map: lives age here, one step per unpaused Draw. From wave 51 on
                // nothing is drawn, but the lives still run down, so the effects expire.
                GraphicsDevice.SetRenderTarget(0, distortiontarget);
                GraphicsDevice.Clear(new Color(128, 128, 255, 255));
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
                if (gsys.wave < 51)
                {
                    if (gamemode == GAMEMODE.INGAME)
                    {
                        // The bomb ring grows as bombcnt falls: at 59 it draws at scale 0.2 with
                        // alpha 236, at 10 at scale 10 with alpha 40.
                        if (gsys.bombcnt > 0)
                            spriteBatch.Draw(revolvecirclepic, new Vector2(jiki.spos.X, jiki.spos.Y), new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (byte)(gsys.bombcnt * 4)), 0, new Vector2(256, 256), (60f - gsys.bombcnt) * 0.2f, SpriteEffects.None, 0);

                        for (int i = 0; i < MAXDISTORTION; i++)
                        {
                            if (efm.distortion[i].life <= 0)
                                continue;

                            if (!PAUSE)
                            {
                                efm.distortion[i].life--;
                                // Types 0, 1 and 3 grow by 0.02 per step and other types by 0.05,
                                // so a type 3 ring born at size 0.1 with life 64 ends near 0.1 +
                                // 64 × 0.02 = 1.38.
                                if (efm.distortion[i].type == 0 || efm.distortion[i].type == 1)
                                    efm.distortion[i].size += 0.02f;
                                else if (efm.distortion[i].type != 3)
                                    efm.distortion[i].size += 0.05f;
                                else
                                    efm.distortion[i].size += 0.02f;
                            }

                            // Only types 0, 10 and 1 are drawn here; types 2 and 3 appear in the
                            // tsunami map.
                            if (efm.distortion[i].type == 0)
                                spriteBatch.Draw(revolvecirclepic, new Vector2(efm.distortion[i].spos.X, efm.distortion[i].spos.Y), new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (byte)(efm.distortion[i].life * 4)), 0, new Vector2(256, 256), efm.distortion[i].size, SpriteEffects.None, 0);
                            else if (efm.distortion[i].type == 10)
                                spriteBatch.Draw(revolvecirclepic3, new Vector2(efm.distortion[i].spos.X, efm.distortion[i].spos.Y), new Rectangle(0, 0, 256, 256), new Color(1f, 1f, 1f, func.getsin(efm.distortion[i].life * 2f)), 0, new Vector2(128, 128), new Vector2(4, 4), SpriteEffects.None, 0);
                            else if (efm.distortion[i].type == 1)
                                spriteBatch.Draw(revolvecirclepic, new Vector2(efm.distortion[i].spos.X, efm.distortion[i].spos.Y), new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (byte)(efm.distortion[i].life * 3)), 0, new Vector2(256, 256), efm.distortion[i].size, SpriteEffects.None, 0);
                        }

                        // The laser glow alpha is 1 − (25 − lasercnt) × 0.04: 1 at 25, 0.8 at 20
                        // and 0.04 at 1.
                        if (gsys.lasercnt > 0)
                            spriteBatch.Draw(revolvecirclepic3, new Vector2(jiki.spos.X, jiki.spos.Y), new Rectangle(0, 0, 256, 256), new Color(1f, 1f, 1f, 1f - (25f - gsys.lasercnt) * 0.04f), 0, new Vector2(128, 128), new Vector2(4, 4), SpriteEffects.None, 0);
                    }
                }
                else
                {
                    for (int i = 0; i < MAXDISTORTION; i++)
                    {
                        if (efm.distortion[i].life > 0 && !PAUSE)
                            efm.distortion[i].life--;
                    }
                }
                spriteBatch.End();

                #endregion

                userinterface.drawranking();

                // Render state is reset and the back buffer is bound once, after every offscreen
                // pass has finished.
                GraphicsDevice.RenderState.AlphaBlendEnable = false;
                GraphicsDevice.RenderState.DepthBufferEnable = true;
                GraphicsDevice.SetRenderTarget(0, null);

                shadowComponent.VSMFilterEnable = false;

                // The reflection target must be filled before DrawWithShadowMap draws the water.
                if (currentstagerot == ROTSTAGE.STAGE3 || currentstagerot == ROTSTAGE.STAGE10)
                    CreateReflectionMap();

                DrawWithShadowMap();

                // Depth writes are off only around the sky, so the sky leaves the depth buffer as
                // the scene wrote it.
                GraphicsDevice.RenderState.DepthBufferWriteEnable = false;
                bg.drawsky(GraphicsDevice);
                GraphicsDevice.RenderState.DepthBufferWriteEnable = true;

                #region ranking

                // Ranking model: a mip bias of 2 on samplers 0 to 2 selects smaller mip levels,
                // and the blend adds the source, weighted by its alpha, onto the destination. The
                // states are restored afterwards.
                if (gamemode == GAMEMODE.RANKING)
                {
                    GraphicsDevice.SamplerStates[0].MipMapLevelOfDetailBias = 2;
                    GraphicsDevice.SamplerStates[1].MipMapLevelOfDetailBias = 2;
                    GraphicsDevice.SamplerStates[2].MipMapLevelOfDetailBias = 2;
                    GraphicsDevice.RenderState.DepthBufferEnable = false;
                    GraphicsDevice.RenderState.AlphaBlendEnable = true;
                    GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
                    GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
                    GraphicsDevice.RenderState.DestinationBlend = Blend.One;
                    GraphicsDevice.RenderState.CullMode = CullMode.None;
                    shadowComponent.DrawRanking(ranking.CrosswalkModel, "Render", world * camera.gamematrix, view, projection);
                    GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                    GraphicsDevice.RenderState.AlphaBlendEnable = false;
                    GraphicsDevice.RenderState.DepthBufferEnable = true;
                    GraphicsDevice.SamplerStates[0].MipMapLevelOfDetailBias = 0;
                    GraphicsDevice.SamplerStates[1].MipMapLevelOfDetailBias = 0;
                    GraphicsDevice.SamplerStates[2].MipMapLevelOfDetailBias = 0;
                }

                #endregion

                if (!debugpause)
                    debugmenulight = 0;

                if (DEBUGMODE)
                {
                    if (debugpause || debugcamera)
                    {
                        GraphicsDevice.RenderState.DepthBufferEnable = false;
                        drawlightball();
                        GraphicsDevice.RenderState.DepthBufferEnable = true;
                    }
                }

                bg.drawalphamodel(GraphicsDevice);

                #region sparks

                // Spark blend: the result is source × source color + destination, so sparks only
                // add light.
                graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
                graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                graphics.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
                graphics.GraphicsDevice.RenderState.SourceBlend = Blend.SourceColor;
                graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.One;

                if (!NVS && efm.sparkscnt > 0)
                {
                    GraphicsDevice.VertexDeclaration = vertexDeclaration;
                    GraphicsDevice.Vertices[0].SetSource(sparksBuffer, 0, VertexPositionColor.SizeInBytes);
                    basicEffect.World = camera.gamematrix;
                    basicEffect.Projection = projection;
                    basicEffect.View = view;
                    basicEffect.TextureEnabled = false;
                    basicEffect.Begin();
                    foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
                    {
                        pass.Begin();
                        // Draws MAXSPARKS lines from the full vertex array, two vertices per line,
                        // whatever the value of sparkscnt.
                        graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.LineList, sparksvertices, 0, MAXSPARKS);
                        pass.End();
                    }
                    basicEffect.End();
                }

                #endregion

                GraphicsDevice.RenderState.CullMode = CullMode.None;
                GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

                camera.viewport = GraphicsDevice.Viewport;

                if (gamemode == GAMEMODE.RANKING && networkflag)
                    network.Draw(gameTime);

                // Additive sprite pass for the shots and, when DEBUGMODE and debuginfo are both
                // set, the counter text.
                spriteBatch.Begin(SpriteBlendMode.Additive);
                shm.draw(spriteBatch);
                if (DEBUGMODE && debuginfo)
                {
                    spriteBatch.DrawString(fontArial, "gamecnt: " + gamecnt.ToString(), new Vector2(1020, 40), Color.White);
                    spriteBatch.DrawString(fontArial, "stagecnt: " + stagecnt.ToString(), new Vector2(1020, 60), Color.White);
                    // bosstimelimit = 1400 + wavesector × 300 − zonecnt, so wavesector 2 and
                    // zonecnt 500 give 1500.
                    int bosstimelimit = 1400 + gsys.wavesector * 300 - zonecnt;
                    spriteBatch.DrawString(fontArial, "bosstimelimit: " + bosstimelimit.ToString(), new Vector2(1020, 180), Color.White);
                    spriteBatch.DrawString(fontArial, "zonecnt: " + zonecnt.ToString(), new Vector2(1020, 200), Color.White);
                    spriteBatch.DrawString(fontArial, "wave: " + gsys.wave.ToString(), new Vector2(1020, 220), Color.White);
                    spriteBatch.DrawString(fontArial, "wavesect: " + gsys.wavesector.ToString(), new Vector2(1020, 240), Color.White);
                    spriteBatch.DrawString(fontArial, "wavedici: " + gsys.wavetens.ToString(), new Vector2(1020, 260), Color.White);
                    spriteBatch.DrawString(fontArial, debugstr1.ToString(), new Vector2(620, 340), Color.White);
                    spriteBatch.DrawString(fontArial, "bullets: " + bulletindisplay.ToString(), new Vector2(20, 100), Color.White);
                    spriteBatch.DrawString(fontArial, "enemy: " + enemyindisplay.ToString(), new Vector2(20, 80), Color.White);
                    spriteBatch.DrawString(fontArial, "item: " + gameObjectCount_item.ToString(), new Vector2(20, 140), Color.White);
                }
                spriteBatch.End();

                #region help text

                // The help lines show only while ShowHelp is false.
                if (DEBUGMODE)
                {
                    FontWriter.Begin();
                    int border = 30;
                    int left = border + 10 + 1000;
                    int top = border + 80;
                    Color helpcolor = new Color(255, 255, 0);
                    if (!ShowHelp)
                    {
                        string frames = "Total Number of Frames: " + TotalElapsedFrames;
                        FontWriter.DrawString(Font, "Left Analog : Orbit camera", new Vector2(left, top + 50), helpcolor);
                        FontWriter.DrawString(Font, "Right Analog : Pan camera", new Vector2(left, top + 60), helpcolor);
                        FontWriter.DrawString(Font, "Left/Right Shoulders : Dolly camera", new Vector2(left, top + 70), helpcolor);
                        FontWriter.DrawString(Font, "Left/Right Triggers : Field of view", new Vector2(left, top + 80), helpcolor);
                        FontWriter.DrawString(Font, "Start/Back [space] : Playback/Reset animation", new Vector2(left, top + 90), helpcolor);
                        FontWriter.DrawString(Font, "Left/Right DPAD [-/=]: Animation Clip -+", new Vector2(left, top + 100), helpcolor);
                        FontWriter.DrawString(Font, "up/Down DPAD [,/.]: Model -+", new Vector2(left, top + 110), helpcolor);
                        FontWriter.DrawString(Font, "Left Trigger [r] : Reset camera", new Vector2(left, top + 120), helpcolor);
                        FontWriter.DrawString(Font, "X/Y [`/F1]: Show status/help", new Vector2(left, top + 130), helpcolor);
                        FontWriter.DrawString(Font, frames, new Vector2(left, top + 140), helpcolor);
                    }
                    FontWriter.End();
                }

                #endregion
            }

            // The components draw last, in DrawOrder, over everything drawn above.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Resets the run state before a new game: gsys and the managers, the counters, the stage,
        /// the thread flags, both instance pools and the projectiles, then forces a collection. It
        /// needs the pool arrays from LoadContent, because ResetDirectmappingObjects writes every
        /// slot.
        /// </summary>
        public static void initialize()
        {

            gsys.initialize();
            stagecnt = 0;
            zonecnt = 0;
            currentstagerot = ROTSTAGE.TITLE;
            currentsector = 0;
            camerarotation = 0;
            enemyindisplay = 0;
            bulletindisplay = 0;
            ebaddpt = 0;
            stg.userinterface.pausecursor = UserInterface.PAUSEMENU.RESUME;
            threadcnt = 0;
            threadcntsave = 0;
            multithread = true;
            multithreadrun = false;
            multithreadrunsave = false;

            jiki.initialize();
            stg.shm.initialize();
            stg.enm.initialize();
            stg.bsm.initialize();
            stg.ebm.initialize();
            stg.efm.initialize();
            stg.itm.initialize();
            ResetDirectmappingObjects();
            ResetProjectiles();
            gameObjectCount = 0;
            gameObjectCount_item = 0;

            stagewarpcnt = 0;

            func.randomize10();

            stg.maxbulletdestroyon1play = 0;
            stg.maxhyperuseon1play = 0;
            GC.Collect();
        }

        /// <summary>
        /// Sets every spark vertex to white at the origin and uploads the array to sparksBuffer.
        /// </summary>
        public void initializevertexdata()
        {
            for (int i = 0; i < MAXSPARKS * 2; i++)
            {
                sparksvertices[i] = new VertexPositionColor(new Vector3(0, 0, 0), Color.White);
            }
            sparksBuffer.SetData<VertexPositionColor>(sparksvertices);
        }

        /// <summary>
        /// Counts timeToNextProjectile down by the frame time and adds half a second once it
        /// reaches zero. Adding rather than assigning keeps the overshoot, so -0.01 s becomes 0.49
        /// s.
        /// </summary>
        void UpdateExplosions(GameTime gameTime)
        {
            timeToNextProjectile -= gameTime.ElapsedGameTime;

            if (timeToNextProjectile <= TimeSpan.Zero)
            {
                timeToNextProjectile += TimeSpan.FromSeconds(.5);
            }
        }

        /// <summary>
        /// Removes projectiles whose Update returns false. After a removal the index stays put,
        /// because the next projectile shifts into that slot.
        /// </summary>
        void UpdateProjectiles(GameTime gameTime)
        {
            int i = 0;

            while (i < projectiles.Count)
            {
                if (!projectiles[i].Update(gameTime))
                {
                    // Remove projectiles at the end of their life.
                    projectiles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        public static void ResetProjectiles()
        {
            int i = 0;

            if (projectiles.Count > 0)
            {
                if (!projectiles[i].Update(ggametime))
                {
                    // Remove projectiles at the end of their life.
                    projectiles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Adds one smoke particle at the origin with no velocity.
        /// </summary>
        void UpdateSmokePlume()
        {
            smokePlumeParticles.AddParticle(Vector3.Zero, Vector3.Zero);
            particle += 1;
        }

        /// <summary>
        /// Adds four fire particles per call, at points from RandomPointOnCircle2, with no
        /// velocity.
        /// </summary>
        void UpdateFire()
        {
            for (int i = 0; i < 4; i++)
            {
                fireParticles.AddParticle(RandomPointOnCircle2(), Vector3.Zero);
                particle += 1;
            }
        }

        /// <summary>
        /// Adds five sakura particles per call. With getrndfminus in [-0.5, 0.5), positions fall in
        /// x from -155 to 195, in y from -25 to 125 and in z from -100 to 100.
        /// </summary>
        void UpdateSakura()
        {
            for (int i = 0; i < 5; i++)
            {
                sakuraParticles.AddParticle(new Vector3(getrndfminus()*350+20,getrndfminus()*150+50,getrndfminus()*200), Vector3.Zero);
                particle += 1;
            }
        }


        #region SendTo

        /// <summary>
        /// Point on a radius-12 circle in the YZ plane at x = 24: angle 0 gives (24, 0, 12) and a
        /// quarter turn gives (24, 12, 0). The angle comes from the rndf table.
        /// </summary>
        private Vector3 RandomPointOnCircle2()
        {
            const float radius = 12f;
            const float height = 0f;

            double angle = getrndf() * Math.PI * 2;

            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector3(24, y * radius + height, x * radius);
        }
        #endregion

        /// <summary>
        /// Applies XSI animation when the model's Tag holds it and sets the BasicEffect matrices
        /// for each mesh. The mesh counter assigns camera roles by mesh order: the first mesh gives
        /// the up matrix, the second the position and the third the look-at.
        /// </summary>
        public static void DrawCamera(Model m)
        {
            XSIAnimationData aData = m.Tag as XSIAnimationData;
            m.CopyAbsoluteBoneTransformsTo(transforms);

            if (aData != null)
            {
                aData.ComputeBoneTransforms(transforms);
                bones = aData.BoneTransforms;
            }

            int i = 0;
            foreach (ModelMesh mesh in m.Meshes)
            {
                SASData.Model = transforms[mesh.ParentBone.Index];
                i++;

                foreach (Effect effect in mesh.Effects)
                {
                    if (effect.GetType() == typeof(BasicEffect))
                    {
                        BasicEffect BE = (BasicEffect)effect;
                        BE.EnableDefaultLighting();
                        BE.PreferPerPixelLighting = false;
                        BE.View = view;
                        BE.Projection = projection;
                        BE.World = SASData.Model;
                        if (i == 2) stg.camera.cameraPositionMatrix = SASData.Model;
                        if (i == 3) stg.camera.cameraLookAtMatrix = SASData.Model;
                        if (i == 1) stg.camera.cameraUpMatrix = SASData.Model;
                    }
                }
            }
        }

        /// <summary>
        /// Plays the current animation by ElapsedTime and wraps to animation 0 once its time passes
        /// the duration. With PlaybackStatus false it holds the current animation at time zero.
        /// </summary>
        private void UpdateXsiAnimeModel(ModelAsset model, TimeSpan ElapsedTime)
        {
            if (model.Animations != null && model.Animations.Count > 0)
            {
                //if this is the default mode playback the animation
                if (PlaybackStatus)
                {
                    if (model.Animations.Count > 0)
                    {
                        //max the blend is 1.0f so dont go any higher
                        //apply blending if we have atleast one old animation

                        Blendx = 1.0f;

                        if (Blendx < 1.0f)
                        {
                            model.Animations[model.OldAnimationIndex].PlayBack(TimeSpan.Parse("0"), 1.0f);
                            Blendx = Blendx + 0.1f;
                            if (Blendx > 1.0f) Blendx = 1.0f;
                        }
                        else
                        {
                            model.OldAnimationIndex = model.AnimationIndex;
                        }

                        if (model.Animations[model.AnimationIndex].CurrentTime > model.Animations[model.AnimationIndex].Duration) model.AnimationIndex = 0;
                        model.Animations[model.AnimationIndex].PlayBack(ElapsedTime, Blendx);
                    }
                }
                //otherwise hold current animation at zero frame
                else
                {
                    model.Animations[model.AnimationIndex].PlayBack(TimeSpan.Parse("00:00:00"), 1.0f);
                }
            }
        }

        /// <summary>
        /// Like UpdateXsiAnimeModel, but sets the chosen animation's CurrentTime before playing.
        /// Falling back to index 0 changes only the parameter, not model.AnimationIndex.
        /// </summary>
        private void UpdateXsiAnimeModel2(ModelAsset model, TimeSpan ElapsedTime,TimeSpan CurrentTime,int AnimationIndex)
        {
            if (model.Animations != null && model.Animations.Count > 0)
            {
                //if this is the default mode playback the animation
                if (PlaybackStatus)
                {
                    if (model.Animations.Count > 0)
                    {
                        //max the blend is 1.0f so dont go any higher
                        //apply blending if we have atleast one old animation

                        Blendx = 1.0f;

                        if (Blendx < 1.0f)
                        {
                            model.Animations[model.OldAnimationIndex].PlayBack(TimeSpan.Parse("0"), 1.0f);
                            Blendx = Blendx + 0.1f;
                            if (Blendx > 1.0f) Blendx = 1.0f;
                        }
                        else
                        {
                            model.OldAnimationIndex = model.AnimationIndex;
                        }

                        if (CurrentTime > model.Animations[AnimationIndex].Duration) AnimationIndex = 0;
                        model.Animations[AnimationIndex].CurrentTime = CurrentTime;
                        model.Animations[AnimationIndex].PlayBack(ElapsedTime, Blendx);
                    }
                }
                //otherwise hold current animation at zero frame
                else
                {
                    model.Animations[model.AnimationIndex].PlayBack(TimeSpan.Parse("00:00:00"), 1.0f);
                }
            }
        }

        #region 3D Scene Objects

        /// <summary>
        /// Advances the live objects and removes expired ones by swapping each with the last live
        /// one, so order is not kept. With 5 live objects and object 1 expiring, object 4 moves
        /// into slot 1, the count drops to 4, and slot 1 is tested again.
        /// </summary>
        public void UpdateGameObjects(float dt)
        {
            for (int i = 0; i < gameObjectCount; )
            {
                if (gameObjects[i].Update(dt))
                {
                    // Object is still active, continue testing the next object
                    i++;
                }
                else
                {
                    // Object is out of bounds, swap it with last object
                    GameObject temp = gameObjects[i];
                    gameObjects[i] = gameObjects[--gameObjectCount];
                    gameObjects[gameObjectCount] = temp;
                }
            }
        }
        /// <summary>
        /// Allocates the bullet pool and empties it; CreateGameObjects fills the slots later.
        /// </summary>
        public void InitializeGameObjects()
        {
            gameObjects = new GameObject[MaxGameObjectCount];

            gameObjectCount = 0;

            // Loop through all objects
            for (int i = 0; i < gameObjectCount; i++)
            {
                // Initialize the object
                gameObjects[i].Initialize(rnd);
            }
        }

        /// <summary>
        /// Initializes the next free slot in place; once gameObjectCount reaches
        /// MaxGameObjectCount, the request is dropped silently. In Update it is called before the
        /// workers are released.
        /// </summary>
        static public void CreateGameObjects(Vector3 birthpos,int type)
        {
            if (gameObjectCount < MaxGameObjectCount)
            {
                // Initialize the object
                gameObjects[gameObjectCount++].Initialize(rnd,birthpos,type);
            }
        }



        /// <summary>
        /// Item version of UpdateGameObjects, with the same swap-with-last removal.
        /// </summary>
        public void UpdateGameObjects_item(float dt)
        {
            for (int i = 0; i < gameObjectCount_item; )
            {
                if (gameObjects_item[i].Update(dt))
                {
                    // Object is still active, continue testing the next object
                    i++;
                }
                else
                {
                    // Object is out of bounds, swap it with last object
                    GameObject temp = gameObjects_item[i];
                    gameObjects_item[i] = gameObjects_item[--gameObjectCount_item];
                    gameObjects_item[gameObjectCount_item] = temp;
                }
            }
        }

        /// <summary>
        /// Sets LifeTime to -1 in every slot of both pools, live or not. Both arrays must already
        /// exist, so this cannot run before LoadContent.
        /// </summary>
        static public void ResetDirectmappingObjects()
        {
            for (int j = 0; j < MaxGameObjectCount_item; j++)
            {
                gameObjects_item[j].LifeTime = -1;
            }

            for (int j = 0; j < MaxGameObjectCount; j++)
            {
                gameObjects[j].LifeTime = -1;
            }
        }

        /// <summary>
        /// Allocates the item pool and empties it.
        /// </summary>
        private void InitializeGameObjects_item()
        {
            gameObjects_item = new GameObject[MaxGameObjectCount_item];

            gameObjectCount_item = 0;

            // Loop through all objects
            for (int i = 0; i < gameObjectCount_item; i++)
            {
                // Initialize the object
                gameObjects_item[i].Initialize(rnd, Vector3.Zero, 1);
            }
        }

        /// <summary>
        /// Initializes the next free item slot with type 1, dropping the request once
        /// MaxGameObjectCount_item is reached.
        /// </summary>
        static public void CreateGameObjects_item(Vector3 birthpos)
        {
            if (gameObjectCount_item < MaxGameObjectCount_item)
            {
                // Initialize the object
                gameObjects_item[gameObjectCount_item++].Initialize(rnd, birthpos, 1);
            }
        }
        #endregion

        #region half angle reflection texture

        /// <summary>
        /// Wraps an angle into [0, 2π] by whole turns, keeping 2π itself: -1 becomes 5.283 and 7
        /// becomes 0.717. Large values take one loop pass per turn.
        /// </summary>
        public static float NormalizeRotation(float value)
        {
            while (value < 0)
                value += MathHelper.TwoPi;
            while (value > MathHelper.TwoPi)
                value -= MathHelper.TwoPi;

            return value;
        }
        #endregion

        /// <summary>
        /// Counts the call in hitcnt, which Update zeroes at the start of each frame.
        /// </summary>
        public static void adddbhit(Vector3 pos, int size, Matrix mat)
        {
            camera.viewport.Project(pos, camera.projection, camera.view, mat);
            stg.hitcnt++;
        }

        /// <summary>
        /// Stores boss part i's world position as the translation of mat, then its screen position
        /// from the current projection and view.
        /// </summary>
        public static void adbhit(Matrix mat, int i)
        {
            bsm.boss[0].partspos[i] = Vector3.Transform(Vector3.Zero, mat);
            bsm.boss[0].partsspos[i] = camera.viewport.Project(bsm.boss[0].partspos[i], projection, view, Matrix.Identity);
        }

        /// <summary>
        /// Keeps pos as given in partspos but projects it through mat for partsspos, so the two
        /// differ unless mat is the identity.
        /// </summary>
        public static void adbhit2(Matrix mat, Vector3 pos, int i)
        {
            bsm.boss[0].partspos[i] = pos;
            bsm.boss[0].partsspos[i] = camera.viewport.Project(bsm.boss[0].partspos[i], projection, view, mat);
        }

        /// <summary>
        /// Debug markers. Light mode 1 or 2 draws three spheres in the colors of the character or
        /// background lights; mode 3 draws one black sphere, three times larger, for the shadow
        /// light. The foreach casts each effect to BasicEffect, so null_sphere must use BasicEffect
        /// throughout.
        /// </summary>
        public void drawlightball()
        {
            if (debugmenulight == 1 || debugmenulight == 2)
            {
                Lightdata[] lights = (debugmenulight == 1) ? light.chlight : light.bglight;
                for (int i = 0; i < 3; i++)
                {
                    foreach (ModelMesh mesh in null_sphere.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.EnableDefaultLighting();

                            // Scale first, then world, then the light offset, then the camera's
                            // look-at point, so the markers sit relative to what the camera looks
                            // at.
                            Matrix tmatrix = Matrix.CreateScale(light.lightdist / 30) * world * Matrix.CreateTranslation(lights[i].pos) * Matrix.CreateTranslation(camera.lookatpos);

                            effect.Parameters["World"].SetValue(tmatrix);
                            effect.Parameters["View"].SetValue(view);
                            effect.Parameters["Projection"].SetValue(projection);

                            Vector3 ballcolor = new Vector3(lights[i].color.X, lights[i].color.Y, lights[i].color.Z);
                            effect.DiffuseColor = ballcolor;
                            effect.AmbientLightColor = ballcolor;
                        }
                        mesh.Draw();
                    }
                }
            }
            if (debugmenulight == 3)
            {
                foreach (ModelMesh mesh in null_sphere.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();

                        Matrix tmatrix = Matrix.CreateScale(light.lightdist / 10) * world * Matrix.CreateTranslation(light.shlight.pos) * Matrix.CreateTranslation(camera.lookatpos);

                        effect.Parameters["World"].SetValue(tmatrix);
                        effect.Parameters["View"].SetValue(view);
                        effect.Parameters["Projection"].SetValue(projection);

                        effect.DiffuseColor = new Vector3(0, 0, 0);
                        effect.AmbientLightColor = new Vector3(0, 0, 0);
                    }
                    mesh.Draw();
                }
            }
        }

        /// <summary>
        /// Writes the four 256-entry tables into rendertone: pixel i takes toner, toneg and toneb
        /// as color and tonef as alpha. Blending is off, so the values land unmixed. It runs only
        /// while tonecurvecnt is positive, under debugpause, or while gamecnt is below 20.
        /// </summary>
        private void drawtonecurvemap()
        {
            if (tonecurvecnt > 0 || debugpause || gamecnt < 20)
            {
                GraphicsDevice.SetRenderTarget(0, rendertone);
                GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
                for (int i = 0; i < 256; i++)
                {
                    spriteBatch.Draw(onepixel, new Vector2(i, 0), new Color(toner[i], toneg[i], toneb[i], tonef[i]));
                }
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Debug camera control; does nothing under debugpause. Arrow keys and DPad change arc and
        /// rotation by camera.cammoveratio, with the DPad directions mirrored against the keys. The
        /// right stick adds 0.25 × milliseconds × deflection, so full tilt over 16.67 ms adds about
        /// 4.17. Arc is held to ±90 and distance to [1, 10000].
        /// </summary>
        private void UpdateCamera(GameTime gameTime)
        {
            float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (debugpause)
                return;

            bool xpressed = gamePadState.Buttons.X == ButtonState.Pressed;
            bool lbpressed = gamePadState.Buttons.LeftShoulder == ButtonState.Pressed;
            bool rbpressed = gamePadState.Buttons.RightShoulder == ButtonState.Pressed;

            // arc
            if (!xpressed && !rbpressed && !lbpressed && !keyboardState.IsKeyDown(Keys.L))
            {
                if (keyboardState.IsKeyDown(Keys.Up) || gamePadState.DPad.Down == ButtonState.Pressed)
                    camera.cameraArc += camera.cammoveratio;
                if (keyboardState.IsKeyDown(Keys.Down) || gamePadState.DPad.Up == ButtonState.Pressed)
                    camera.cameraArc -= camera.cammoveratio;
            }

            camera.cameraArc += gamePadState.ThumbSticks.Right.Y * time * 0.25f;

            if (camera.cameraArc > 90)
                camera.cameraArc = 90;
            else if (camera.cameraArc < -90)
                camera.cameraArc = -90;

            // rotation
            if (!xpressed && !lbpressed && !keyboardState.IsKeyDown(Keys.L))
            {
                if (keyboardState.IsKeyDown(Keys.Right) || gamePadState.DPad.Left == ButtonState.Pressed)
                    camera.cameraRotation += camera.cammoveratio;
                if (keyboardState.IsKeyDown(Keys.Left) || gamePadState.DPad.Right == ButtonState.Pressed)
                    camera.cameraRotation -= camera.cammoveratio;
            }

            camera.cameraRotation += gamePadState.ThumbSticks.Right.X * time * 0.25f;

            // distance
            if (!xpressed && !lbpressed)
            {
                if (keyboardState.IsKeyDown(Keys.Z) || gamePadState.Buttons.A == ButtonState.Pressed)
                    camera.cameraDistance += camera.cammoveratio;
                if ((keyboardState.IsKeyDown(Keys.X) || gamePadState.Buttons.Y == ButtonState.Pressed) && gamePadState.Buttons.B != ButtonState.Pressed)
                    camera.cameraDistance -= camera.cammoveratio;
            }

            if (camera.cameraDistance > 10000)
                camera.cameraDistance = 10000;
            else if (camera.cameraDistance < 1)
                camera.cameraDistance = 1;
        }

        #region debug menu data

        /// <summary>
        /// Builds the default preset for each stage and sector. Each cell gets fresh arrays,
        /// because struct copies share array references, and shared arrays would let an edit to one
        /// cell change others. The hsv values set first are replaced at the end by conversions of
        /// the rgb colors.
        /// </summary>
        public void initdebugmenudata()
        {
            for (int stage = 0; stage < MAXSTAGE; stage++)
            {
                for (int sector = 0; sector < MAXSECTOR; sector++)
                {
                    DebugMenuDataUnique u = new DebugMenuDataUnique();

                    u.tonefx = new float[5];
                    u.tonefy = new float[5];
                    u.tonerx = new float[5];
                    u.tonery = new float[5];
                    u.tonegx = new float[5];
                    u.tonegy = new float[5];
                    u.tonebx = new float[5];
                    u.toneby = new float[5];
                    for (int k = 0; k < 5; k++)
                    {
                        float point = k * 0.25f;
                        u.tonefx[k] = point;
                        u.tonefy[k] = point;
                        u.tonerx[k] = point;
                        u.tonery[k] = point;
                        u.tonegx[k] = point;
                        u.tonegy[k] = point;
                        u.tonebx[k] = point;
                        u.toneby[k] = point;
                    }

                    u.gBloomThreshold = 0.25f;
                    u.gBlurAmount = 2;
                    u.gBloomIntensity = 1.25f;
                    u.gBaseIntensity = 1;
                    u.gBloomSaturation = 1;
                    u.gBaseSaturation = 1;

                    u.chlight = new Lightdata[3];
                    u.bglight = new Lightdata[3];
                    u.shlight = new Lightdata();
                    u.lightDistance = 125;
                    u.shadowMaxDepth = 550;
                    u.shadowperspective = 90;
                    u.chhemi_skycolor = new Colordata();
                    u.chhemi_groundcolor = new Colordata();
                    u.bghemi_skycolor = new Colordata();
                    u.bghemi_groundcolor = new Colordata();
                    u.dfog_near = 200;
                    u.dfog_far = 900;
                    u.hfog_near = 10;
                    u.hfog_far = -30;
                    u.dfogcolor = new Vector4(0.6f, 0.7f, 0.8f, 1);
                    u.hfogcolor = new Vector4(0.6f, 0.8f, 1, 1);
                    u.dfoghsv = new Vector4(0.6f, 0.7f, 0.8f, 1);
                    u.hfoghsv = new Vector4(0.6f, 0.8f, 1, 1);

                    u.chlight[0].pos = new Vector3(-10, 10, -10);
                    u.chlight[1].pos = new Vector3(10, -10, 0);
                    u.chlight[2].pos = new Vector3(-10, -10, 10);
                    u.chlight[0].color = new Vector4(1, 0.9f, 0.8f, 1);
                    u.chlight[1].color = new Vector4(0.4f, 0.3f, 0.3f, 1);
                    u.chlight[2].color = new Vector4(0.3f, 0.4f, 0.5f, 1);
                    u.chlight[0].hsv = new Vector4(1, 0.9f, 0.8f, 1);
                    u.chlight[1].hsv = new Vector4(0.4f, 0.5f, 0.3f, 1);
                    u.chlight[2].hsv = new Vector4(0.3f, 0.4f, 0.5f, 1);
                    u.chlight[0].rot = 0;
                    u.chlight[0].arc = 0;
                    u.chlight[1].rot = 180;
                    u.chlight[1].arc = 90;
                    u.chlight[2].rot = -120;
                    u.chlight[2].arc = 30;

                    u.bglight[0].pos = new Vector3(-10, 10, -10);
                    u.bglight[1].pos = new Vector3(10, -10, 0);
                    u.bglight[2].pos = new Vector3(-10, -10, 10);
                    u.bglight[0].color = new Vector4(1, 0.9f, 0.8f, 1);
                    u.bglight[1].color = new Vector4(0.4f, 0.5f, 0.3f, 1);
                    u.bglight[2].color = new Vector4(0.3f, 0.4f, 0.5f, 1);
                    u.bglight[0].hsv = new Vector4(1, 0.9f, 0.8f, 1);
                    u.bglight[1].hsv = new Vector4(0.4f, 0.5f, 0.3f, 1);
                    u.bglight[2].hsv = new Vector4(0.3f, 0.4f, 0.5f, 1);
                    u.bglight[0].rot = 0;
                    u.bglight[0].arc = -50;
                    u.bglight[1].rot = 120;
                    u.bglight[1].arc = 30;
                    u.bglight[2].rot = -120;
                    u.bglight[2].arc = 30;

                    u.shlight.pos = new Vector3(-10, 10, -10);
                    u.shlight.color = new Vector4(0, 0, 0, 0);
                    u.shlight.hsv = new Vector4(0, 0, 0, 0);
                    u.shlight.rot = -7.5f;
                    u.shlight.arc = -15;

                    u.chhemi_skycolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.chhemi_skycolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.chhemi_groundcolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.chhemi_groundcolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.bghemi_skycolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.bghemi_skycolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.bghemi_groundcolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
                    u.bghemi_groundcolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);

                    for (int k = 0; k < 3; k++)
                        u.chlight[k].hsv = light.rgb2hsv(u.chlight[k].color);
                    for (int k = 0; k < 3; k++)
                        u.bglight[k].hsv = light.rgb2hsv(u.bglight[k].color);
                    u.chhemi_skycolor.hsv = light.rgb2hsv(u.chhemi_skycolor.color);
                    u.chhemi_groundcolor.hsv = light.rgb2hsv(u.chhemi_groundcolor.color);
                    u.bghemi_skycolor.hsv = light.rgb2hsv(u.bghemi_skycolor.color);
                    u.bghemi_groundcolor.hsv = light.rgb2hsv(u.bghemi_groundcolor.color);
                    u.dfoghsv = light.rgb2hsv(u.dfogcolor);
                    u.hfoghsv = light.rgb2hsv(u.hfogcolor);

                    dbd.dbd[stage][sector] = u;
                }
            }

            // Material defaults for each cell of dbd.mat.
            for (int m1 = 0; m1 < MAXMATERIAL1; m1++)
            {
                for (int m2 = 0; m2 < MAXMATERIAL2; m2++)
                {
                    dbd.mat[m1][m2].diffuse = new Color();
                    dbd.mat[m1][m2].rimkr = 1.5f;
                    dbd.mat[m1][m2].rimpower = 6;
                    dbd.mat[m1][m2].rimcolor = new Color();
                    dbd.mat[m1][m2].shininess = 20;
                    dbd.mat[m1][m2].specularpower = 1;
                    dbd.mat[m1][m2].fresnelpower = 2;
                    dbd.mat[m1][m2].fresnelangle = 3;
                }
            }
        }

        /// <summary>
        /// Refreshes currentsector from gsys.wavesector and copies that preset's bloom values.
        /// gsys.wavesector must be below MAXSECTOR and (int)currentstagerot below MAXSTAGE, or the
        /// lookup throws.
        /// </summary>
        public static void setbloomdata()
        {
            currentsector = gsys.wavesector;
            DebugMenuDataUnique d = dbd.dbd[(int)currentstagerot][currentsector];
            gBloomThreshold = d.gBloomThreshold;
            gBlurAmount = d.gBlurAmount;
            gBloomIntensity = d.gBloomIntensity;
            gBaseIntensity = d.gBaseIntensity;
            gBloomSaturation = d.gBloomSaturation;
            gBaseSaturation = d.gBaseSaturation;
        }

        /// <summary>
        /// Applies preset [cstg][csect] to the live state. Hues are wrapped into [0, 1), light
        /// colors are rebuilt from hsv and the preset is written back; then the tone, bloom, light
        /// and fog values are copied out.
        /// </summary>
        public static void transferdbdtogame(int cstg, int csect)
        {
            DebugMenuDataUnique d = dbd.dbd[cstg][csect];

            // keep hue in [0,1)
            d.chhemi_skycolor.hsv.X %= 1;
            // C# % keeps the sign of the dividend, so negative results need the extra step: 1.25
            // becomes 0.25, and -0.25 becomes 0.75.
            if (d.chhemi_skycolor.hsv.X < 0) d.chhemi_skycolor.hsv.X += 1;
            d.chhemi_groundcolor.hsv.X %= 1;
            if (d.chhemi_groundcolor.hsv.X < 0) d.chhemi_groundcolor.hsv.X += 1;
            d.bghemi_skycolor.hsv.X %= 1;
            if (d.bghemi_skycolor.hsv.X < 0) d.bghemi_skycolor.hsv.X += 1;
            d.bghemi_groundcolor.hsv.X %= 1;
            if (d.bghemi_groundcolor.hsv.X < 0) d.bghemi_groundcolor.hsv.X += 1;
            d.dfoghsv.X %= 1;
            d.hfoghsv.X %= 1;
            if (d.dfoghsv.X < 0) d.dfoghsv.X += 1;
            if (d.hfoghsv.X < 0) d.hfoghsv.X += 1;

            for (int i = 0; i < 3; i++)
            {
                d.chlight[i].hsv.X %= 1;
                if (d.chlight[i].hsv.X < 0) d.chlight[i].hsv.X += 1;
                d.bglight[i].hsv.X %= 1;
                if (d.bglight[i].hsv.X < 0) d.bglight[i].hsv.X += 1;
            }

            for (int i = 0; i < 3; i++)
                d.chlight[i].color = light.hsv2rgb(d.chlight[i].hsv);
            for (int i = 0; i < 3; i++)
                d.bglight[i].color = light.hsv2rgb(d.bglight[i].hsv);

            // d is a copy of the struct, so the wrapped hemisphere and fog values reach the grid
            // only through this write.
            dbd.dbd[cstg][csect] = d;

            // Copied element by element, so the live tone arrays stay separate from the preset's
            // arrays.
            Array.Copy(d.tonefx, tonefx, 5);
            Array.Copy(d.tonefy, tonefy, 5);
            Array.Copy(d.tonerx, tonerx, 5);
            Array.Copy(d.tonery, tonery, 5);
            Array.Copy(d.tonegx, tonegx, 5);
            Array.Copy(d.tonegy, tonegy, 5);
            Array.Copy(d.tonebx, tonebx, 5);
            Array.Copy(d.toneby, toneby, 5);

            gBloomThreshold = d.gBloomThreshold;
            gBlurAmount = d.gBlurAmount;
            gBloomIntensity = d.gBloomIntensity;
            gBaseIntensity = d.gBaseIntensity;
            gBloomSaturation = d.gBloomSaturation;
            gBaseSaturation = d.gBaseSaturation;

            Array.Copy(d.chlight, light.chlight, 3);
            Array.Copy(d.bglight, light.bglight, 3);
            light.shlight = d.shlight;
            light.lightDistance = d.lightDistance;
            light.shadowMaxDepth = d.shadowMaxDepth;
            light.shadowperspective = d.shadowperspective;
            light.chhemi_skycolor = d.chhemi_skycolor;
            light.chhemi_groundcolor = d.chhemi_groundcolor;
            light.bghemi_skycolor = d.bghemi_skycolor;
            light.bghemi_groundcolor = d.bghemi_groundcolor;
            light.dfog_near = d.dfog_near;
            light.dfog_far = d.dfog_far;
            light.hfog_near = d.hfog_near;
            light.hfog_far = d.hfog_far;
            light.dfoghsv = d.dfoghsv;
            light.hfoghsv = d.hfoghsv;
        }

        /// <summary>
        /// Blends two presets by hokan, from 0 to 1, into the live tone, bloom, light and fog
        /// values, and records hokan in debughokan. Light and hemisphere colors are blended in hsv
        /// form.
        /// </summary>
        public static void lerpdebugdata(int cstg1, int csect1, int cstg2, int csect2, float hokan)
        {
            debughokan = hokan;

            DebugMenuDataUnique from = dbd.dbd[cstg1][csect1];
            DebugMenuDataUnique to = dbd.dbd[cstg2][csect2];

            for (int i = 0; i < 5; i++)
            {
                tonefx[i] = MathHelper.Lerp(from.tonefx[i], to.tonefx[i], hokan);
                tonefy[i] = MathHelper.Lerp(from.tonefy[i], to.tonefy[i], hokan);
                tonerx[i] = MathHelper.Lerp(from.tonerx[i], to.tonerx[i], hokan);
                tonery[i] = MathHelper.Lerp(from.tonery[i], to.tonery[i], hokan);
                tonegx[i] = MathHelper.Lerp(from.tonegx[i], to.tonegx[i], hokan);
                tonegy[i] = MathHelper.Lerp(from.tonegy[i], to.tonegy[i], hokan);
                tonebx[i] = MathHelper.Lerp(from.tonebx[i], to.tonebx[i], hokan);
                toneby[i] = MathHelper.Lerp(from.toneby[i], to.toneby[i], hokan);
            }

            gBloomThreshold = MathHelper.Lerp(from.gBloomThreshold, to.gBloomThreshold, hokan);
            gBlurAmount = MathHelper.Lerp(from.gBlurAmount, to.gBlurAmount, hokan);
            gBloomIntensity = MathHelper.Lerp(from.gBloomIntensity, to.gBloomIntensity, hokan);
            gBaseIntensity = MathHelper.Lerp(from.gBaseIntensity, to.gBaseIntensity, hokan);
            gBloomSaturation = MathHelper.Lerp(from.gBloomSaturation, to.gBloomSaturation, hokan);
            gBaseSaturation = MathHelper.Lerp(from.gBaseSaturation, to.gBaseSaturation, hokan);

            // brighten the bloom in the middle of the transition
            if (hokan < 0.5f)
            {
                // The bump is 0 at both ends and peaks at hokan 0.5, where the threshold drops by
                // 0.05 and the intensity rises by 0.1. At 0.25 the changes are -0.025 and +0.05.
                gBloomThreshold += -hokan * 0.5f * 0.2f;
                gBloomIntensity += hokan * 0.2f;
            }
            else
            {
                gBloomThreshold += (-1f + hokan) * 0.5f * 0.2f;
                gBloomIntensity += (1f - hokan) * 0.2f;
            }

            for (int i = 0; i < 3; i++)
            {
                light.chlight[i].pos = Vector3.Lerp(from.chlight[i].pos, to.chlight[i].pos, hokan);
                light.chlight[i].hsv = Vector4.Lerp(from.chlight[i].hsv, to.chlight[i].hsv, hokan);
                light.chlight[i].rot = MathHelper.Lerp(from.chlight[i].rot, to.chlight[i].rot, hokan);
                light.chlight[i].arc = MathHelper.Lerp(from.chlight[i].arc, to.chlight[i].arc, hokan);
            }
            for (int i = 0; i < 3; i++)
            {
                light.bglight[i].pos = Vector3.Lerp(from.bglight[i].pos, to.bglight[i].pos, hokan);
                light.bglight[i].hsv = Vector4.Lerp(from.bglight[i].hsv, to.bglight[i].hsv, hokan);
                light.bglight[i].rot = MathHelper.Lerp(from.bglight[i].rot, to.bglight[i].rot, hokan);
                light.bglight[i].arc = MathHelper.Lerp(from.bglight[i].arc, to.bglight[i].arc, hokan);
            }

            light.shlight.pos = Vector3.Lerp(from.shlight.pos, to.shlight.pos, hokan);
            light.shlight.hsv = Vector4.Lerp(from.shlight.hsv, to.shlight.hsv, hokan);
            light.shlight.rot = MathHelper.Lerp(from.shlight.rot, to.shlight.rot, hokan);
            light.shlight.arc = MathHelper.Lerp(from.shlight.arc, to.shlight.arc, hokan);
            light.lightDistance = MathHelper.Lerp(from.lightDistance, to.lightDistance, hokan);
            light.shadowMaxDepth = MathHelper.Lerp(from.shadowMaxDepth, to.shadowMaxDepth, hokan);
            light.shadowperspective = MathHelper.Lerp(from.shadowperspective, to.shadowperspective, hokan);
            light.chhemi_skycolor.hsv = Vector4.Lerp(from.chhemi_skycolor.hsv, to.chhemi_skycolor.hsv, hokan);
            light.chhemi_groundcolor.hsv = Vector4.Lerp(from.chhemi_groundcolor.hsv, to.chhemi_groundcolor.hsv, hokan);
            light.bghemi_skycolor.hsv = Vector4.Lerp(from.bghemi_skycolor.hsv, to.bghemi_skycolor.hsv, hokan);
            light.bghemi_groundcolor.hsv = Vector4.Lerp(from.bghemi_groundcolor.hsv, to.bghemi_groundcolor.hsv, hokan);
            light.dfog_near = MathHelper.Lerp(from.dfog_near, to.dfog_near, hokan);
            light.dfog_far = MathHelper.Lerp(from.dfog_far, to.dfog_far, hokan);
            light.hfog_near = MathHelper.Lerp(from.hfog_near, to.hfog_near, hokan);
            light.hfog_far = MathHelper.Lerp(from.hfog_far, to.hfog_far, hokan);
            light.dfoghsv = Vector4.Lerp(from.dfoghsv, to.dfoghsv, hokan);
            light.hfoghsv = Vector4.Lerp(from.hfoghsv, to.hfoghsv, hokan);
        }

        /// <summary>
        /// Copies a preset into dbdtmp. The Array.Copy calls fill dbdtmp's own arrays, so the
        /// clipboard shares no arrays with the grid; initdbdtmp must have run first.
        /// </summary>
        public static void copydbd(int cstg, int csect)
        {
            DebugMenuDataUnique src = dbd.dbd[cstg][csect];

            Array.Copy(src.tonefx, dbdtmp.tonefx, 5);
            Array.Copy(src.tonefy, dbdtmp.tonefy, 5);
            Array.Copy(src.tonerx, dbdtmp.tonerx, 5);
            Array.Copy(src.tonery, dbdtmp.tonery, 5);
            Array.Copy(src.tonegx, dbdtmp.tonegx, 5);
            Array.Copy(src.tonegy, dbdtmp.tonegy, 5);
            Array.Copy(src.tonebx, dbdtmp.tonebx, 5);
            Array.Copy(src.toneby, dbdtmp.toneby, 5);
            dbdtmp.gBloomThreshold = src.gBloomThreshold;
            dbdtmp.gBlurAmount = src.gBlurAmount;
            dbdtmp.gBloomIntensity = src.gBloomIntensity;
            dbdtmp.gBaseIntensity = src.gBaseIntensity;
            dbdtmp.gBloomSaturation = src.gBloomSaturation;
            dbdtmp.gBaseSaturation = src.gBaseSaturation;
            Array.Copy(src.chlight, dbdtmp.chlight, 3);
            Array.Copy(src.bglight, dbdtmp.bglight, 3);
            dbdtmp.shlight = src.shlight;
            dbdtmp.lightDistance = src.lightDistance;
            dbdtmp.shadowMaxDepth = src.shadowMaxDepth;
            dbdtmp.shadowperspective = src.shadowperspective;
            dbdtmp.chhemi_skycolor = src.chhemi_skycolor;
            dbdtmp.chhemi_groundcolor = src.chhemi_groundcolor;
            dbdtmp.bghemi_skycolor = src.bghemi_skycolor;
            dbdtmp.bghemi_groundcolor = src.bghemi_groundcolor;
            dbdtmp.dfog_near = src.dfog_near;
            dbdtmp.dfog_far = src.dfog_far;
            dbdtmp.hfog_near = src.hfog_near;
            dbdtmp.hfog_far = src.hfog_far;
            dbdtmp.dfoghsv = src.dfoghsv;
            dbdtmp.hfoghsv = src.hfoghsv;
        }

        /// <summary>
        /// Pastes dbdtmp into a preset. dst shares its arrays with the stored preset, so the
        /// Array.Copy calls write straight into the grid, while the scalar fields land only through
        /// the final write-back.
        /// </summary>
        public static void pastedbd(int cstg, int csect)
        {
            DebugMenuDataUnique dst = dbd.dbd[cstg][csect];

            Array.Copy(dbdtmp.tonefx, dst.tonefx, 5);
            Array.Copy(dbdtmp.tonefy, dst.tonefy, 5);
            Array.Copy(dbdtmp.tonerx, dst.tonerx, 5);
            Array.Copy(dbdtmp.tonery, dst.tonery, 5);
            Array.Copy(dbdtmp.tonegx, dst.tonegx, 5);
            Array.Copy(dbdtmp.tonegy, dst.tonegy, 5);
            Array.Copy(dbdtmp.tonebx, dst.tonebx, 5);
            Array.Copy(dbdtmp.toneby, dst.toneby, 5);
            dst.gBloomThreshold = dbdtmp.gBloomThreshold;
            dst.gBlurAmount = dbdtmp.gBlurAmount;
            dst.gBloomIntensity = dbdtmp.gBloomIntensity;
            dst.gBaseIntensity = dbdtmp.gBaseIntensity;
            dst.gBloomSaturation = dbdtmp.gBloomSaturation;
            dst.gBaseSaturation = dbdtmp.gBaseSaturation;
            Array.Copy(dbdtmp.chlight, dst.chlight, 3);
            Array.Copy(dbdtmp.bglight, dst.bglight, 3);
            dst.shlight = dbdtmp.shlight;
            dst.lightDistance = dbdtmp.lightDistance;
            dst.shadowMaxDepth = dbdtmp.shadowMaxDepth;
            dst.shadowperspective = dbdtmp.shadowperspective;
            dst.chhemi_skycolor = dbdtmp.chhemi_skycolor;
            dst.chhemi_groundcolor = dbdtmp.chhemi_groundcolor;
            dst.bghemi_skycolor = dbdtmp.bghemi_skycolor;
            dst.bghemi_groundcolor = dbdtmp.bghemi_groundcolor;
            dst.dfog_near = dbdtmp.dfog_near;
            dst.dfog_far = dbdtmp.dfog_far;
            dst.hfog_near = dbdtmp.hfog_near;
            dst.hfog_far = dbdtmp.hfog_far;
            dst.dfoghsv = dbdtmp.dfoghsv;
            dst.hfoghsv = dbdtmp.hfoghsv;

            dbd.dbd[cstg][csect] = dst;
        }

        /// <summary>
        /// Gives the clipboard its own arrays and the same defaults that initdebugmenudata uses.
        /// </summary>
        public void initdbdtmp()
        {
            dbdtmp.tonefx = new float[5];
            dbdtmp.tonefy = new float[5];
            dbdtmp.tonerx = new float[5];
            dbdtmp.tonery = new float[5];
            dbdtmp.tonegx = new float[5];
            dbdtmp.tonegy = new float[5];
            dbdtmp.tonebx = new float[5];
            dbdtmp.toneby = new float[5];
            for (int k = 0; k < 5; k++)
            {
                float point = k * 0.25f;
                dbdtmp.tonefx[k] = point;
                dbdtmp.tonefy[k] = point;
                dbdtmp.tonerx[k] = point;
                dbdtmp.tonery[k] = point;
                dbdtmp.tonegx[k] = point;
                dbdtmp.tonegy[k] = point;
                dbdtmp.tonebx[k] = point;
                dbdtmp.toneby[k] = point;
            }

            dbdtmp.gBloomThreshold = 0.25f;
            dbdtmp.gBlurAmount = 2;
            dbdtmp.gBloomIntensity = 1.25f;
            dbdtmp.gBaseIntensity = 1;
            dbdtmp.gBloomSaturation = 1;
            dbdtmp.gBaseSaturation = 1;

            dbdtmp.chlight = new Lightdata[3];
            dbdtmp.bglight = new Lightdata[3];
            dbdtmp.shlight = new Lightdata();
            dbdtmp.lightDistance = 125;
            dbdtmp.shadowMaxDepth = 550;
            dbdtmp.shadowperspective = 90;
            dbdtmp.chhemi_skycolor = new Colordata();
            dbdtmp.chhemi_groundcolor = new Colordata();
            dbdtmp.bghemi_skycolor = new Colordata();
            dbdtmp.bghemi_groundcolor = new Colordata();
            dbdtmp.dfog_near = 200;
            dbdtmp.dfog_far = 900;
            dbdtmp.hfog_near = 10;
            dbdtmp.hfog_far = -30;
            dbdtmp.dfogcolor = new Vector4(0.6f, 0.7f, 0.8f, 1);
            dbdtmp.hfogcolor = new Vector4(0.6f, 0.8f, 1, 1);
            dbdtmp.dfoghsv = new Vector4(0.6f, 0.7f, 0.8f, 1);
            dbdtmp.hfoghsv = new Vector4(0.6f, 0.8f, 1, 1);

            dbdtmp.chlight[0].pos = new Vector3(-10, 10, -10);
            dbdtmp.chlight[1].pos = new Vector3(10, -10, 0);
            dbdtmp.chlight[2].pos = new Vector3(-10, -10, 10);
            dbdtmp.chlight[0].color = new Vector4(1, 0.9f, 0.8f, 1);
            dbdtmp.chlight[1].color = new Vector4(0.4f, 0.3f, 0.3f, 1);
            dbdtmp.chlight[2].color = new Vector4(0.3f, 0.4f, 0.5f, 1);
            dbdtmp.chlight[0].hsv = new Vector4(1, 0.9f, 0.8f, 1);
            dbdtmp.chlight[1].hsv = new Vector4(0.4f, 0.5f, 0.3f, 1);
            dbdtmp.chlight[2].hsv = new Vector4(0.3f, 0.4f, 0.5f, 1);
            dbdtmp.chlight[0].rot = 0;
            dbdtmp.chlight[0].arc = 0;
            dbdtmp.chlight[1].rot = 180;
            dbdtmp.chlight[1].arc = 90;
            dbdtmp.chlight[2].rot = -120;
            dbdtmp.chlight[2].arc = 30;

            dbdtmp.bglight[0].pos = new Vector3(-10, 10, -10);
            dbdtmp.bglight[1].pos = new Vector3(10, -10, 0);
            dbdtmp.bglight[2].pos = new Vector3(-10, -10, 10);
            dbdtmp.bglight[0].color = new Vector4(1, 0.9f, 0.8f, 1);
            dbdtmp.bglight[1].color = new Vector4(0.4f, 0.5f, 0.3f, 1);
            dbdtmp.bglight[2].color = new Vector4(0.3f, 0.4f, 0.5f, 1);
            dbdtmp.bglight[0].hsv = new Vector4(1, 0.9f, 0.8f, 1);
            dbdtmp.bglight[1].hsv = new Vector4(0.4f, 0.5f, 0.3f, 1);
            dbdtmp.bglight[2].hsv = new Vector4(0.3f, 0.4f, 0.5f, 1);
            dbdtmp.bglight[0].rot = 0;
            dbdtmp.bglight[0].arc = -50;
            dbdtmp.bglight[1].rot = 120;
            dbdtmp.bglight[1].arc = 30;
            dbdtmp.bglight[2].rot = -120;
            dbdtmp.bglight[2].arc = 30;

            dbdtmp.shlight.pos = new Vector3(-10, 10, -10);
            dbdtmp.shlight.color = new Vector4(0, 0, 0, 0);
            dbdtmp.shlight.hsv = new Vector4(0, 0, 0, 0);
            dbdtmp.shlight.rot = -7.5f;
            dbdtmp.shlight.arc = -15;

            dbdtmp.chhemi_skycolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.chhemi_skycolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.chhemi_groundcolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.chhemi_groundcolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.bghemi_skycolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.bghemi_skycolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.bghemi_groundcolor.color = new Vector4(0.21f, 0.2f, 0.2f, 1);
            dbdtmp.bghemi_groundcolor.hsv = new Vector4(0.21f, 0.2f, 0.2f, 1);

            for (int k = 0; k < 3; k++)
                dbdtmp.chlight[k].hsv = light.rgb2hsv(dbdtmp.chlight[k].color);
            for (int k = 0; k < 3; k++)
                dbdtmp.bglight[k].hsv = light.rgb2hsv(dbdtmp.bglight[k].color);
            dbdtmp.chhemi_skycolor.hsv = light.rgb2hsv(dbdtmp.chhemi_skycolor.color);
            dbdtmp.chhemi_groundcolor.hsv = light.rgb2hsv(dbdtmp.chhemi_groundcolor.color);
            dbdtmp.bghemi_skycolor.hsv = light.rgb2hsv(dbdtmp.bghemi_skycolor.color);
            dbdtmp.bghemi_groundcolor.hsv = light.rgb2hsv(dbdtmp.bghemi_groundcolor.color);
            dbdtmp.dfoghsv = light.rgb2hsv(dbdtmp.dfogcolor);
            dbdtmp.hfoghsv = light.rgb2hsv(dbdtmp.hfogcolor);
        }

        #endregion

        #region random table

        /// <summary>
        /// Steps to the next table entry before reading, so the first call returns rndf[1] and
        /// index 0 comes up only after a wrap; the cycle is 10000 values long.
        /// </summary>
        public static float getrndf()
        {
            rndfnum++;
            if (rndfnum == 10000)
                rndfnum = 0;
            return rndf[rndfnum];
        }

        /// <summary>
        /// Same table walk, shifted to [-0.5, 0.5). Both functions share rndfnum, so each call also
        /// advances the other's sequence.
        /// </summary>
        public static float getrndfminus()
        {
            rndfnum++;
            if (rndfnum == 10000)
                rndfnum = 0;
            return rndf[rndfnum] - 0.5f;
        }

        #endregion
    }
}
