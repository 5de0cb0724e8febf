/*
 * Holds the state of the game's 2D interface and loads its assets: the selection cursor for each
 * menu screen, flags for sub-screens, pixel coordinates for laying out the ranking, option, record
 * and menu screens, colours, and fixed label text kept as character arrays. The #define symbols at
 * the top apply only to this source file. LoadContent creates the sprite batch and loads the
 * title, icon, achievement, how-to, loading and font textures. It also builds the lookup tables:
 * glyph cell offsets on a 64-pixel grid, cursor offsets on a 128-pixel grid, a zero-filled
 * friend-rank table and ten ascending thresholds.
 */
#define DEBUGMENU
#define DEMO_FIXEDCAMERA
#define PFULLSCREEN
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace _3DSTG
{
    public partial class UserInterface : DrawableGameComponent
    {
        #region Fields
        /// <summary>
        /// Four public direction counters, all starting at zero; being public, they can be set from
        /// outside the component.
        /// </summary>
        public int UP = 0;
        public int DOWN = 0;
        public int LEFT = 0;
        public int RIGHT = 0;

        /// <summary>
        /// Current selection on each menu, one enum field per screen. LoadContent sets only cursor
        /// and pausecursor, so the other cursors keep their enum's zero value until something
        /// assigns them.
        /// </summary>
        public MENU cursor;
        public PAUSEMENU pausecursor;
        public GALLERYMENU gallerycursor;
        public SOUNDMENU soundcursor;
        public bool playstatus;
        public bool jisseki;
        public bool soundroom;
        public OPTIONMENU optioncursor;
        public OPTIONMENU2 option2cursor;
        public KEYCONFIGMENU keyconfigcursor;
        /// <summary>
        /// Sub-screen flags, all false at construction; none of them is touched by LoadContent.
        /// </summary>
        public bool screenadjustflag = false;
        public bool gameconfigflag = false;
        public bool keyconfigflag = false;

        /// <summary>
        /// rankpos starts at 840 and rankposdefault at 840 - 70 = 770, so the two begin 70 pixels
        /// apart.
        /// </summary>
        public float rankpos = 840;
        public float rankposdefault = 840 - 70;
        public int trialmodemessagecnt;
        public int rankingmode;
        public int rankingtype;
        public int rankingredrawflag;

        public float exrankpos;
        public bool exispositif;
        /// <summary>
        /// Ranking table columns: place at x 80, score at x 370, name at x 420 and info at 645 + 75
        /// = 720. The y values step down by 5 pixels (155, 150, 145), so each column sits slightly
        /// higher than the one before it.
        /// </summary>
        private int placepos = 80;
        private int scorepos = 370;
        private int namepos = 420;
        private int infopos = 645 + 75;
        private int placeposy = 155;
        private int scoreposy = 150;
        private int nameposy = 145;

        /// <summary>
        /// Both ranking colours start with identical values. Because they are separate fields,
        /// either one can be changed without affecting the other.
        /// </summary>
        private Color rankcolor = new Color(150, 255, 200);
        private Color rankincolor = new Color(150, 255, 200);
        int jissekicursor;

        private int menuposx = 500;
        private int menuposy = 400;

        /// <summary>
        /// Option screen layout: labels start at x 330 and values at x 600, giving a 270-pixel gap
        /// between a label's start and its value.
        /// </summary>
        private int optionposx = 330;
        private int optionposy = 170;
        private int optionvaluex = 600;
        private int optionmainposy = 350;

        private int keyconfposy = 300;

        public int changecnt=0;
        int gameoverfinishcnt = 0;

        /// <summary>
        /// Declared without an initialiser, so these buffers stay null until assigned; LoadContent
        /// does not create them.
        /// </summary>
        char[] chr;
        char[] ch0;
        char[] ch1;
        char[] ch2;
        char[] ch3;

        /// <summary>
        /// Record screen layout: labels at x 200 and values at x 800, with rows starting at y 250.
        /// </summary>
        private int recordposx = 200;
        private int recordposy = 250;
        private int recordvaluex = 800;

        /// <summary>
        /// Stays null after LoadContent, which does not allocate it, so it must be assigned before
        /// being indexed.
        /// </summary>
        public int[] inf_bonusmessage;

        private Color uigreen = new Color(100, 255, 100);
        private Color uiviolet = new Color(200, 100, 255);
        private Color uiblue = new Color(100, 100, 255);
        private Color uired = new Color(255, 170, 170);
        private Color uiorange = new Color(255, 155, 100);
        private Color uiwater = new Color(100, 255, 200);
        private Color uibgreen = new Color(50, 255, 200);

        /// <summary>
        /// Three public colours that all start as the same green as uigreen (100, 255, 100). As
        /// separate public fields, each can be retinted independently of the others and of the
        /// private palette.
        /// </summary>
        public Color uicolor = new Color(100, 255, 100);
        public Color uicolor2 = new Color(100, 255, 100);
        public Color uicolor3 = new Color(100, 255, 100);

        /// <summary>
        /// Scale vector whose Y is 1.2 times its X, kept next to two integer spacings, 22 and 32.
        /// </summary>
        private Vector2 mfontsize = new Vector2(1, 1.2f);
        private int mfontspace = 22;
        private int myspace = 32;

        public bool exitflag;
        /// <summary>
        /// Starts at the zero vector.
        /// </summary>
        public Vector2 uiquake = new Vector2();
        private float alpha;


        /// <summary>
        /// Fixed label text held as character arrays. Each array is allocated once, when the
        /// instance is constructed, by its field initialiser.
        /// </summary>
        char[] chr_ON = { 'O', 'N' };
        char[] chr_OFF = { 'O', 'F', 'F' };

        /// <summary>
        /// This label and several others are written over two source lines; each is still one array
        /// in the order written, so this one holds 17 characters including two spaces.
        /// </summary>
        char[] chr_PUSH_START_BUTTON = {'P','U','S','H',' ', 'S','T','A','R','T',' ',
    'B','U','T','T','O','N'};

        char[] chr_arrow = { '>', '>' };
        char[] chr_SHORT_RANGE_MODE = {'S','H','O','R','T',' ','R','A','N','G','E',' ',
    'M','O','D','E'};
        char[] chr_INFINITE_RANGE_MODE = {'I','N','F','I','N','I','T','E',' ','R','A','N','G','E',' ',
    'M','O','D','E'};
        char[] chr_RANKING = {'S','C','O','R','E',' ',
    'R','A','N','K','I','N','G','S'};

        char[] chr_GALLERY = { 'G', 'A', 'L', 'L', 'E', 'R', 'Y' };
        char[] chr_HOW_TO_PLAY = {'H','O','W',' ','T','O',' ',
    'P','L','A','Y'};

        char[] chr_CREDITS = {'C','R','E','D','I','T','S'};
        char[] chr_OPTIONS = {'O','P','T','I','O','N','S'};
        char[] chr_QUIT = { 'Q', 'U', 'I', 'T' };

        char[] chr_TRIALMODE = {'-','T','R','I','A','L',' ','M','O','D','E','-'};
        char[] chr_HATENA = { '?', '?', '?' };
        char[] chr_LOCAL_RANKING = {'L','O','C','A','L',' ',
    'R','A','N','K','I','N','G'};
        char[] chr_GLOBAL_RANKING = {'G','L','O','B','A','L',' ',
    'R','A','N','K','I','N','G'};
        char[] chr_FRIEND = {'-','F','R','I','E','N','D','-'};
        char[] chr_OVERALL = {'-','O','V','E','R','A','L','L','-'};
        char[] chr_RIGHT = { '>' };
        char[] chr_LEFT = { '<' };
        char[] chr_UP = { '{' };
        char[] chr_DOWN = { '}' };
        char[] chr_POURCENT = { '%' };
        char[] chr_MINUS_20 = { '-','2','0' };
        char[] chr_MINUS_100 = { '-', '1', '0', '0' };
        char[] chr_TROPHY_UNLOCKED = {'T','R','O','P','H','Y',' ',
    'U','N','L','O','C','K','E','D','!'};

        char[] chr_LANGUAGE = {'L','A','N','G','U','A','G','E'};
        char[] chr_FULLSCREEN = {'F','U','L','L','S','C','R','E','E','N',' ','M','O','D','E'};
        char[] chr_BGM_VOLUME = {'B','G','M',' ','V','O','L','U','M','E'};
        char[] chr_SE_VOLUME = {'S','E',' ','V','O','L','U','M','E'};
        char[] chr_CONTROLLER_VIBRATION = {'C','O','N','T','R','O','L','L','E','R',' ',
    'V','I','B','R','A','T','I','O','N'};
        char[] chr_CAMERA_QUAKEFX = {'C','A','M','E','R','A',' ','Q','U','A','K','E','F','X'};
        char[] chr_UNROTATE_BACKGROUND = {'U','N','R','O','T','A','T','E',' ',
    'B','A','C','K','G','R','O','U','N','D'};
        char[] chr_DISPLAY_SCORE = {'D','I','S','P','L','A','Y',' ',
    'S','C','O','R','E','/','L','I','F','E','/','I','T','E','M'};
        char[] chr_DISPLAY_MULTIPLIER = {'D','I','S','P','L','A','Y',' ',
    'M','U','L','T','I','P','L','I','E','R'};
        char[] chr_DISPLAY_RANK = {'D','I','S','P','L','A','Y',' ','R','A','N','K'};
        char[] chr_DISPLAY_LASERMULTIPLIER = {'D','I','S','P','L','A','Y',' ',
    'L','A','S','E','R','M','U','L','T','I','P','L','I','E','R'};
        char[] chr_MULTIWINDOW = {'5','x','5',' ','M','U','L','T','I','W','I','N','D','O','W'};
        char[] chr_MULTIRANDOM = {'R','A','N','D','O','M','I','Z','E',' ',
    'I','N','T','E','R','V','A','L'};
        char[] chr_SCREEN_ADJUST = {'S','C','R','E','E','N',' ','A','D','J','U','S','T'};
        char[] chr_DEFAULT_SETTING = {'D','E','F','A','U','L','T',' ','S','E','T','T','I','N','G'};
        char[] chr_EXIT = { 'E', 'X', 'I', 'T' };
        char[] chr_x = { 'x' };
        char[] chr_BGBRIGHTNESS = {'B','G',' ','B','R','I','G','H','T','N','E','S','S'};
        char[] chr_JAPANESE = { 'J', 'A', 'P', 'A', 'N', 'E', 'S', 'E' };
        char[] chr_ENGLISH = { 'E', 'N', 'G', 'L', 'I', 'S', 'H' };

        /// <summary>
        /// Credit lines; two of them are plain-text headings and the rest are shown as they stand.
        /// </summary>
        char[] chr_credit1 = {'G','a','m','e',' ','D','e','s','i','g','n',',',
    'P','r','o','g','r','a','m',','};
        char[] chr_credit2 = {'G','r','a','p','h','i','c',',',
    'A','n','i','m','a','t','i','o','n'};
        char[] chr_credit3 = { 'K', 'e', 's', 't', 'r', 'e', 'l', '4', '2', };
        char[] chr_credit4 = {'C','o','m','p','o','s','e','r'};
        char[] chr_credit5 = {'K','O','B','A','R','U','T','O'};
        char[] chr_credit6 = {'s','p','e','c','i','a','l',' ','t','h','a','n','k','s'};

        char[] chr_SOUNDTITLE = {'T','R','A','C','K'};
        private char[] chr_TITLE = {'R','e','v','o','l','v','e','r'};
        char[] chr_SHORT1 = {'E','r','e','c','t','r','o',' ','R','e','c'};
        char[] chr_INFINITE1 = {'S','h','o','o','t','i','n','g',' ','S','t','a','r'};
        char[] chr_INFINITE2 = {'J','a','v','e','l','i','n'};
        char[] chr_INFINITE3 = {'I','n','v','a','d','e','r','s'};

        char[] chr_PLAY = { 'P', 'L', 'A', 'Y' };
        char[] chr_STOP = { 'S', 'T', 'O', 'P' };
        char[] chr_PLAYRECORD = {'P','L','A','Y','R','E','C','O','R','D'};
        char[] chr_TROPHIES = {'T','R','O','P','H','I','E','S'};
        char[] chr_SOUNDROOM = {'S','O','U','N','D',' ','R','O','O','M'};

        char[] chr_SHORT_RANGE_playtime = {'S','H','O','R','T',' ','R','A','N','G','E',
    ' ','p','l','a','y','t','i','m','e'};
        char[] chr_INFINITE_RANGE_playtime = {'I','N','F','I','N','I','T','E',' ','R','A',
    'N','G','E',' ','p','l','a','y','t','i','m','e'};
        char[] chr_SHORT_RANGE_play_count = {'S','H','O','R','T',' ','R','A','N','G','E',
    ' ','p','l','a','y',' ','c','o','u','n','t'};
        char[] chr_INFINITE_RANGE_play_count = {'I','N','F','I','N','I','T','E',' ','R',
    'A','N','G','E',' ','p','l','a','y',' ','c','o','u','n','t'};
        char[] chr_Enemy_destroyed = {'E','n','e','m','y',' ','d','e','s','t','r','o',
    'y','e','d'};
        char[] chr_Bullet_destroyed = {'B','u','l','l','e','t',' ','d','e','s','t',
    'r','o','y','e','d'};
        char[] chr_Multiplier_item_got = {'M','u','l','t','i','p','l','i','e','r',' ',
    'i','t','e','m',' ','g','o','t'};
        char[] chr_Misscount = {'M','i','s','s','c','o','u','n','t'};

        char[] chr_NO_FRIEND_RANKIN = {'F','R','I','E','N','D','S',' ',
    'A','R','E',' ','N','O','T',' ','R','A','N','K','E','D'};
        char[] chr_2010 = {'2','0','1','0',' ','S','a','m','p','l','e',' ','S','t','u','d','i','o'};

        char[] chr_SCORE = { 'S', 'C', 'O', 'R', 'E' };
        char[] chr_RANK = { 'R', 'A', 'N', 'K' };
        char[] chr_LIFE = { 'L', 'I', 'F', 'E' };

        /// <summary>
        /// Page indicators for a four-page sequence. Pages 2 to 4 also have their own pair of
        /// language textures loaded in LoadContent.
        /// </summary>
        char[] chr_page1 = {'1',' ','/',' ','4'};
        char[] chr_page2 = {'2',' ','/',' ','4'};
        char[] chr_page3 = {'3',' ','/',' ','4'};
        char[] chr_page4 = {'4',' ','/',' ','4'};


        char[] chr_GAMECONFIG = {'G','A','M','E',' ','C','O','N','F','I','G'};
        char[] chr_KEYCONFIG = {'K','E','Y',' ','C','O','N','F','I','G'};
        char[] chr_SHOT = { 'S', 'H', 'O', 'T' };
        char[] chr_LASER = { 'L', 'A', 'S', 'E', 'R' };
        char[] chr_OVERDRIVE = {'O','V','E','R','D','R','I','V','E'};
        char[] chr_REVOLVEL = {'R','E','V','O','L','V','E',' ','L'};
        char[] chr_REVOLVER = {'R','E','V','O','L','V','E',' ','R'};
        char[] chr_START = { 'S', 'T', 'A', 'R', 'T' };
        char[] chr_DOUBLE = { 'D', 'O', 'U', 'B', 'L', 'E' };
        char[] chr_REFLECT = {'R','E','F','L','E','C','T'};
        char[] chr_SLOW = { 'S', 'L', 'O', 'W' };

        char[] chr_pause = {'-','P','A','U','S','E','-'};
        char[] chr_resume = {'R','E','S','U','M','E'};
        char[] chr_backtotitle = {'B','A','C','K',' ',
    'T','O',' ','T','I','T','L','E'};

        char[] chr_Rank_average = {'R','a','n','k',' ','a','v','e','r',
    'a','g','e'};
        char[] chr_Item_get = {'I','t','e','m',' ','g','e','t'};
        char[] chr_Miss_count = {'M','i','s','s',' ','c','o','u','n','t'};

        char[] chr_nowsaving = {'N','O','W',' ','S','A','V','I','N','G','.','.','.'};
        /// <summary>
        /// Long notices are single character arrays spread over several source lines, so each one
        /// is one continuous message.
        /// </summary>
        char[] chr_trial = {'T','h','i','s',' ',
    'f','u','n','c','t','i','o','n','a','l','i','t','y',' ','i','s',' ',
    'n','o','t',' ','a','v','a','i','l','a','b','l','e',' ','w','h','e',
    'n',' ','t','h','e',' ','g','a','m','e',' ','i','s',' ','r','u',
    'n','n','i','n','g',' ','i','n',' ','t','r','i','a','l',' ','m','o',
    'd','e','.'};
        char[] chr_trialsound = {'S','O','U','N','D',' ','R','O','O','M',' ',
    'i','s',' ','n','o','t',' ','a','v','a','i','l','a','b','l','e',' ',
    'i','n',' ','t','r','i','a','l',' ','m','o','d','e','.'};
        char[] chr_needgold = {'Y','o','u',' ','n','e','e','d',' ','a',' ',
    'L','i','v','e',' ','G','o','l','d',' ','a','c','c','o','u','n','t',
    ' ','t','o',' ','p','e','r','f','o','r','m',' ','n','e','t','w','o','r',
    'k',' ','u','p','d','a','t','e','.'};
        char[] chr_PLAYTESTVERSION = 
    {'-','P','L','A','Y','T','E','S','T',' ',
    'V','E','R','S','I','O','N','-'};

        char[] chr_OK = { 'O', 'K' };
        char[] chr_CANCEL = {'C','A','N','C','E','L'};
        char[] chr_BACK = { 'B', 'A', 'C', 'K' };

        char[] chr_NETWORKUPDATE = {'N','E','T','W','O','R','K',' ','U','P','D','A','T','E'};
        char[] chr_STOPNETWORKUPDATE = {'S', 'T', 'O', 'P', ' ', 'N', 
    'E', 'T', 'W', 'O', 'R', 'K', ' ', 'U', 'P', 'D', 'A', 'T', 'E'};
        char[] chr_FRIENDFILTER = {'F','R','I','E','N','D',' ','F','I',
    'L','T','E','R'};
        char[] chr_MYRANK = { 'M', 'Y', 'R', 'A', 'N', 'K' };
        char[] chr_SCROLL = { 'S', 'C', 'R', 'O', 'L', 'L' };

        char[] chr_WAVE = { 'W', 'A', 'V', 'E' };
        char[] chr_GAMEOVER = {'G','A','M','E',' ','O','V','E','R'};

        char[] chr_bonus = {'b', 'o', 'n', 'u', 's'};
        char[] chr_CHANGE = { 'C', 'H', 'A', 'N', 'G', 'E' };
        char[] chr_DEFAULT = { 'D', 'E', 'F', 'A', 'U', 'L', 'T' };
        char[] chr_POSITION = {'P','O','S','I','T','I','O','N'};
        char[] chr_SCALE = { 'S', 'C', 'A', 'L', 'E' };
        char[] chr_NEW = { 'N', 'E', 'W' };
        char[] chr_PURCHASE = {'P','U','R','C','H','A','S','E'};

        char[] chr_INF_BONUS = {'S', 'P', 'E', 'C', 'I', 'A', 'L', ' ', 'B', 'O', 'N', 
    'U', 'S'};

        char[] chr_nowloading = { 'N', 'O', 'W', ' ', 'L', 'O', 'A', 'D', 'I', 'N', 'G', '.', '.', '.' };

        char[] chr_bonus_enemy = {'E','X','T','E','R','M','I','N','A','T','I','O','N',' ',
    'B','O','N','U','S'};
        /// <summary>
        /// Every bonus label in this group is exactly 19 characters. Shorter ones are padded with
        /// leading spaces so they right-align to the same width: for example, 6 spaces plus "NO
        /// MISS BONUS" (13) gives 19, and 9 spaces plus the 10-letter overdriver text gives 19.
        /// </summary>
        char[] chr_bonus_nomiss = { ' ', ' ', ' ', ' ', ' ', ' ', 'N', 'O', ' ', 'M', 'I',
    'S', 'S', ' ', 'B', 'O', 'N', 'U', 'S' };
        char[] chr_bonus_5nomiss = { ' ', ' ', ' ', ' ', '5', ' ', 'W',
    'A', 'V', 'E', 'S', ' ', 'N', 'O', ' ', 'M', 'I', 'S', 'S' };
        char[] chr_bonus_10nomiss = { ' ', ' ', ' ', '1', '0', ' ', 'W', 'A', 'V',
    'E', 'S', ' ', 'N', 'O', ' ', 'M', 'I', 'S', 'S' };
        char[] chr_bonus_500_bullet = { ' ', ' ', '5', '0', '0', ' ', 'B', 'U', 
    'L', 'L', 'E', 'T', 'S', ' ', 'B', 'O', 'N', 'U', 'S' };
        char[] chr_bonus_reflect = {'R','E','F','L','E','C','T',' ','D','E','S','T',
    'R','U','C','T','I','O','N'};
        char[] chr_bonus_nicerecovery = { ' ', ' ', ' ', ' ', ' ', ' ', 'N', 'I', 'C', 'E', ' ', 'R', 'E', 'C','O', 'V', 'E', 'R', 'Y' };
        char[] chr_bonus_quickdestruction = { ' ', ' ', 'Q', 'U', 'I', 'C', 'K', ' ', 'D',
'E', 'S', 'T', 'R', 'U', 'C', 'T', 'I', 'O', 'N' };
        char[] chr_bonus_stealth = { ' ', ' ', ' ', ' ', ' ', ' ', 'S', 'T', 'E', 'A', 'L', 'T',
'H', ' ', 'B', 'O', 'N', 'U', 'S' };
        char[] chr_bonus_overdriver = { ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', 'O', 'V',
'E', 'R', 'D', 'R', 'I', 'V', 'E', 'R' };

        char[] chr_dot = { '.' };
        /// <summary>
        /// Both arrays are null until LoadContent fills them: fontpic with three sheets and fontpos
        /// with cell offsets.
        /// </summary>
        public Texture2D[] fontpic;
        public Vector2[] fontpos;
        /// <summary>
        /// Null until LoadContent assigns its ten values.
        /// </summary>
        public int[] exoptioncondition;

        /// <summary>
        /// Created in LoadContent from the component's GraphicsDevice.
        /// </summary>
        SpriteBatch spriteBatch;
        Texture2D titlepic;
        Texture2D devlogopic;
        public Texture2D itempic;
        Texture2D jisseki_select;
        Texture2D jisseki_unlocked;
        Texture2D jisseki_locked;
        Texture2D button_A;
        Texture2D button_B;
        Texture2D button_X;
        Texture2D button_Y;
        Texture2D button_LB;
        Texture2D button_RB;
        Texture2D button_LT;
        Texture2D button_RT;
        Texture2D button_start;
        Texture2D button_back;
        Texture2D stick_L;
        Texture2D stick_R;
        Texture2D juji_key;
        Texture2D pad;
        Texture2D japanese;
        Texture2D japanese_j;
        Texture2D howto_page2_j;
        Texture2D howto_page2_e;
        Texture2D howto_page3_j;
        Texture2D howto_page3_e;
        Texture2D howto_page4_j;
        Texture2D howto_page4_e;
        Texture2D loadingpic;
        Texture2D hako;

        /// <summary>
        /// Null until LoadContent fills its 21 offsets.
        /// </summary>
        Vector2[] jissekicursorpos;

        int howtopage;
        /// <summary>
        /// Both ranking filters start off.
        /// </summary>
        bool friendfilter = false;
        bool friendsearch = false;

        /// <summary>
        /// friendrank stays null until LoadContent allocates it with 101 entries.
        /// </summary>
        int numberoffriendrankin = 0;
        int[] friendrank;

        public bool gotoingame;

        public int rankingchangecntx;
        public int rankingmodelposx;
        public int rankingchangecnty;
        public int rankingmodelposy;

        public int scenechangecnt;

        public int soundtestnum = 0;

        public float sin;
        #endregion

        #region Methods

        /// <summary>
        /// The base constructor receives the game first, then the body rejects a null game with
        /// ArgumentNullException carrying the parameter name.
        /// </summary>
        public UserInterface(Game game)
            : base(game)
        {
            if (game == null)
            {
                throw new ArgumentNullException("game");
            }
        }

        /// <summary>
        /// XNA calls this once the graphics device is available, which the SpriteBatch below
        /// requires. It resets cursor and pausecursor to their starting entries before any assets
        /// are loaded.
        /// </summary>
        protected override void LoadContent()
        {
            cursor = MENU.GAMESTART;
            pausecursor = PAUSEMENU.RESUME;
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Every texture comes through the game's shared ContentManager, which returns the
            // cached instance when the same asset name is loaded again.
            titlepic = Game.Content.Load<Texture2D>("Textures/UI/title");
            devlogopic = Game.Content.Load<Texture2D>("Textures/UI/devlogo");
            itempic = Game.Content.Load<Texture2D>("Textures/2d/item");
            jisseki_select = Game.Content.Load<Texture2D>("Textures/UI/jisseki_select");
            jisseki_unlocked = Game.Content.Load<Texture2D>("Textures/UI/jisseki_unlocked");
            jisseki_locked = Game.Content.Load<Texture2D>("Textures/UI/jisseki_locked");
            button_A = Game.Content.Load<Texture2D>("Textures/icon/button_A");
            button_B = Game.Content.Load<Texture2D>("Textures/icon/button_B");
            button_X = Game.Content.Load<Texture2D>("Textures/icon/button_X");
            button_Y = Game.Content.Load<Texture2D>("Textures/icon/button_Y");
            button_LB = Game.Content.Load<Texture2D>("Textures/icon/button_LB");
            button_RB = Game.Content.Load<Texture2D>("Textures/icon/button_RB");
            button_LT = Game.Content.Load<Texture2D>("Textures/icon/button_LT");
            button_RT = Game.Content.Load<Texture2D>("Textures/icon/button_RT");
            button_start = Game.Content.Load<Texture2D>("Textures/icon/button_start");
            button_back = Game.Content.Load<Texture2D>("Textures/icon/button_back");
            stick_L = Game.Content.Load<Texture2D>("Textures/icon/stick_L");
            stick_R = Game.Content.Load<Texture2D>("Textures/icon/stick_R");
            juji_key = Game.Content.Load<Texture2D>("Textures/icon/juji_key");
            pad = Game.Content.Load<Texture2D>("Textures/icon/pad");
            // Japanese and English variants are both loaded up front, so switching language needs
            // no further loading.
            japanese = Game.Content.Load<Texture2D>("Textures/UI/japanese");
            japanese_j = Game.Content.Load<Texture2D>("Textures/UI/japanese_j");
            howto_page2_j = Game.Content.Load<Texture2D>("Textures/UI/howto_page2_j");
            howto_page2_e = Game.Content.Load<Texture2D>("Textures/UI/howto_page2_e");
            howto_page3_j = Game.Content.Load<Texture2D>("Textures/UI/howto_page3_j");
            howto_page3_e = Game.Content.Load<Texture2D>("Textures/UI/howto_page3_e");
            howto_page4_j = Game.Content.Load<Texture2D>("Textures/UI/howto_page4_j");
            howto_page4_e = Game.Content.Load<Texture2D>("Textures/UI/howto_page4_e");

            loadingpic = Game.Content.Load<Texture2D>("Textures/UI/loading");
            hako = Game.Content.Load<Texture2D>("Textures/UI/hako");

            // Three font sheets, indexed 0 to 2 in the order they are loaded here; each sheet uses
            // the same grid addressed by fontpos.
            fontpic = new Texture2D[3];
            fontpic[0] = Game.Content.Load<Texture2D>("Textures/UI/font3");
            fontpic[1] = Game.Content.Load<Texture2D>("Textures/UI/font2");
            fontpic[2] = Game.Content.Load<Texture2D>("Textures/UI/font_outline2");
            // The array has room for 100 offsets, but the loops fill only 6 rows of 16 cells,
            // which is 96 entries. Entries 96 to 99 keep (0, 0). Each index i maps to column i %
            // 16 and row i / 16 on a 64-pixel grid: index 17 gives column 1, row 1, so the offset
            // is (64, 64).
            fontpos = new Vector2[100];
            int i = 0;
            for (int row = 0; row < 6; row++)
            {
                for (int col = 0; col < 16; col++)
                {
                    fontpos[i].X = col * 64;
                    fontpos[i].Y = row * 64;
                    i++;
                }
            }

            // 101 entries, indices 0 to 100. The loop writes zero into every entry explicitly.
            friendrank = new int[101];
            for (int place = 0; place < 101; place++)
            {
                friendrank[place] = 0;
            }

            // 3 rows of 7 cells fill all 21 entries on a 128-pixel grid: index 9 is column 2, row
            // 1, which gives the offset (256, 128).
            jissekicursorpos = new Vector2[21];
            i = 0;
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 7; col++)
                {
                    jissekicursorpos[i].X = col * 128;
                    jissekicursorpos[i].Y = row * 128;
                    i++;
                }
            }

            // Ten strictly ascending values at indices 0 to 9, running from 30 to 1000. Code that
            // walks them in order meets each threshold after the previous one.
            exoptioncondition = new int[10];
            exoptioncondition[0] = 30;
            exoptioncondition[1] = 100;
            exoptioncondition[2] = 150;
            exoptioncondition[3] = 200;
            exoptioncondition[4] = 250;
            exoptioncondition[5] = 300;
            exoptioncondition[6] = 350;
            exoptioncondition[7] = 550;
            exoptioncondition[8] = 800;
            exoptioncondition[9] = 1000;
        }
        #endregion
    }
}
