/*
 * Wraps the XACT audio engine, its sound and wave banks, three volume categories and many cue
 * fields, and plays music and effects in response to flags set elsewhere. loadafter must run
 * before anything touches the engine, categories, bgm or se_revolve. load must run before update,
 * because update moves the emitter. update runs once per call cycle: it plays one-shot effects
 * from getitem, bulletreflect and missSE, then calls engine.Update. bgmplay and bgmplay_gallery
 * swap the music cue based on game state or a sound-test number.
 */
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
    public class Sound
    {
        /// <summary>
        /// Countdown: update plays the reflect cue only when the value is exactly 2, then lowers it
        /// by one each call down to 0. A value of 3 therefore plays on the second update after it
        /// is set.
        /// </summary>
        public int bulletreflect;

        public AudioEngine engine;//XACTより（XACT→stm.xgs）

        public SoundBank soundBank;//XACTより（XACT→Sound Bank.xsb）
        public WaveBank waveBank;//XACTより（XACT→Wave Bank.xwb）
        public AudioCategory audiocategory;
        public AudioCategory audiocategory_bgm;
        public AudioCategory audiocategory_se;

        public Cue bgm;
        /// <summary>
        /// Applied only to the Default category in loadafter; the music and effect categories take
        /// their levels from stg.saveData.
        /// </summary>
        public float volume = 1.0f;



        //SE[cue]
        public Cue bomb;//自爆SE
        public Cue explo;
        public Cue shot;
        public Cue chip;
        public Cue decide;
        public Cue missile;


        public AudioListener audiolistener;
        public AudioEmitter audioemitter;

        //SE[XACT]
        public Cue se_shot;
        public Cue se_laser;
        public Cue se_bomber;
        public Cue se_chargecomplete;
        public Cue se_rankup;
        public Cue se_rankdown;
        public Cue se_getitem;
        public Cue se_hidan;
        public Cue se_shothit;
        public Cue se_laserhit;
        public Cue se_explosion1;
        public Cue se_explosion2;
        public Cue se_explosion3;
        public Cue se_explosion4;
        public Cue se_explosion5;
        public Cue se_explosionboss1;
        public Cue se_explosionboss2;
        public Cue se_reflect;
        public Cue se_shield;
        public Cue se_bossflash;
        public Cue se_revolve;
        public Cue se_warp;
        public Cue se_movecursor;
        public Cue se_decide;
        public Cue se_cancel;
        public Cue se_pause;
        public Cue se_gamestart;
        public bool getitem;

        public int explonumber;

        public bool soundloaded=false;
        public bool missSE = false;
        public Sound()
        {

        }
        public void loadafter(ContentManager content)
        {
            // The engine must exist before both banks, which load from fixed paths under Content.
            engine = new AudioEngine("Content\\stm.xgs");

            soundBank = new SoundBank(engine, "Content\\Sound Bank.xsb");
            waveBank = new WaveBank(engine, "Content\\Wave Bank.xwb");
            audiocategory = engine.GetCategory("Default");
            audiocategory_bgm = engine.GetCategory("Music");
            audiocategory_se = engine.GetCategory("Se");
            audiocategory.SetVolume(volume);
            audiocategory_bgm.SetVolume(stg.saveData.volume_bgm);
            audiocategory_se.SetVolume(stg.saveData.volume_se);
            // Fetched but not played here; bgmplay pauses it if it is playing and replaces it.
            bgm = soundBank.GetCue("title");
            // Fetched only once; pause works on this same cue.
            se_revolve = soundBank.GetCue("se_revolve");


            soundloaded=true;
        }

        public void load(ContentManager content)
        {
            // Shared by update, updateenm, shotapply3d and the se_miss cue, so load has to come
            // before those.
            audiolistener = new AudioListener();
            audioemitter = new AudioEmitter();

        }

        public void update()
        {
            if (stg.pad.LEFT == 1)
            {
                explonumber -= 1;
            }
            if (stg.pad.RIGHT == 1)
            {
                explonumber += 1;
            }
            // explonumber wraps within 0 to 10: RIGHT at 10 gives 11, which becomes 0, and LEFT at
            // 0 gives -1, which becomes 10.
            if (explonumber > 10)
            {
                explonumber = 0;
            }
            if (explonumber < 0)
            {
                explonumber = 10;
            }
            

            if (getitem)
            {
                // A fresh cue is taken from the bank for each play, because an XACT cue can be
                // played only once.
                se_getitem = stg.snd.soundBank.GetCue("se_getitem5");
                se_getitem.Play();
                getitem = false;
            }
            if (bulletreflect == 2)
            {
                
                se_reflect = stg.snd.soundBank.GetCue("se_reflect1");
                se_reflect.Play();
            }
            if (missSE)
            {
                // Played with 3D positioning. The emitter still holds the position from the
                // previous update or updateenm, because it moves only after this call.
                stg.snd.soundBank.PlayCue("se_miss", stg.snd.audiolistener, stg.snd.audioemitter);
                missSE = false;
            }
            if (bulletreflect > 0) { bulletreflect--;}
            // The x position is divided by 22, so pos.X = 44 puts the emitter at x = 2. y is 0 and
            // z is 0.2, and the listener stays at the origin.
            audioemitter.Position = new Vector3(stg.jiki.pos.X / 22f, 0f, 0.2f);
            audiolistener.Position = Vector3.Zero;

            // XACT processes cue state and 3D settings only when the engine is updated, so this
            // must keep running each cycle.
            engine.Update();
        }
        //移動中は
        public void updateenm(Vector3 pos)
        {
            
            // Moves the same shared emitter that update uses, with the same /22 mapping. Later 3D
            // cues pick up this position.
            audioemitter.Position = new Vector3(pos.X / 22f, 0f, 0.2f);

            
        }
        public void shotapply3d()
        {
            // se_shot must already hold a cue assigned elsewhere; the extra engine update applies
            // the new 3D settings right away.
            se_shot.Apply3D(audiolistener, audioemitter);
            engine.Update();
        }
        public void setvolume()
        {
            audiocategory_bgm.SetVolume(stg.saveData.volume_bgm);
            audiocategory_se.SetVolume(stg.saveData.volume_se);
        }
        public void fadeoutvolume(int x)
        {
            // The factor is x × 0.02, so x = 50 gives the full saved volume and x = 25 gives half.
            audiocategory_bgm.SetVolume(x * 0.02f * stg.saveData.volume_bgm);
            audiocategory_se.SetVolume(x * 0.02f * stg.saveData.volume_se);
        }
        public void fadeoutvolume2(int x)
        {
            // The factor is x × 0.01, so x = 100 is the full saved volume. fadeoutvolume3 uses the
            // same factor for music only.
            audiocategory_bgm.SetVolume(x * 0.01f * stg.saveData.volume_bgm);
            audiocategory_se.SetVolume(x * 0.01f * stg.saveData.volume_se);
        }
        public void fadeoutvolume3(int x)
        {
            audiocategory_bgm.SetVolume(x * 0.01f * stg.saveData.volume_bgm);
            
        }
        public void bgmplay()
        {
            audiocategory_bgm.SetVolume(stg.saveData.volume_bgm);
            audiocategory_se.SetVolume(stg.saveData.volume_se);
            // Stops the current music before the field is replaced; the old cue is not reused.
            if (stg.snd.bgm.IsPlaying)
            {
                bgm.Pause();
            }
            if (stg.gamemode == stg.GAMEMODE.INGAME)
            {
                if (stg.gametype == stg.GAMETYPE.ARCADE)
                {
                   bgm = soundBank.GetCue("stage1");
                }
                if (stg.gametype == stg.GAMETYPE.ENDLESS)
                {
                    // Wave 101 and above uses infinite3, wave 51 to 100 uses infinite4, and
                    // anything lower uses infinite1. For example, wave 100 gives infinite4.
                    if (stg.gsys.wave > 100)
                    {
                        bgm = soundBank.GetCue("infinite3");
                    }
                    else if (stg.gsys.wave > 50)
                    {
                        bgm = soundBank.GetCue("infinite4");
                    }
                    else
                    {
                        bgm = soundBank.GetCue("infinite1");
                    }
                }
            }
            else
            {
                if (stg.gamemode == stg.GAMEMODE.PRETITLE)
                {
                    bgm = soundBank.GetCue("title");
                }
                else if (stg.gamemode == stg.GAMEMODE.TITLE)
                {
                    bgm = soundBank.GetCue("title");
                }
                else if (stg.gamemode == stg.GAMEMODE.GAMEOVER)
                {
                    bgm = soundBank.GetCue("gameover");
                }
                else if (stg.gamemode == stg.GAMEMODE.RANKING)
                {
                    bgm = soundBank.GetCue("title");
                }
                else if (stg.gamemode == stg.GAMEMODE.GALLERY)
                {
                    bgm = soundBank.GetCue("title");
                }

            }
            // A mode not matched above leaves bgm holding its previous cue.
            bgm.Play();
        }
        public void bgmplay_gallery()
        {
            audiocategory_bgm.SetVolume(stg.saveData.volume_bgm);
            audiocategory_se.SetVolume(stg.saveData.volume_se);
            if (stg.snd.bgm.IsPlaying)
            {
                bgm.Pause();
            }
            // soundtestnum values 0 to 4 select title, stage1, infinite1, infinite4 and infinite3;
            // any other value keeps the current cue.
            if (stg.userinterface.soundtestnum == 0)
            {
                bgm = soundBank.GetCue("title");
            }
            else if(stg.userinterface.soundtestnum ==1)
            {
                bgm = soundBank.GetCue("stage1");
            }
            else if(stg.userinterface.soundtestnum ==2)
            {
                bgm = soundBank.GetCue("infinite1");
            }
            else if(stg.userinterface.soundtestnum ==3)
            {
                bgm = soundBank.GetCue("infinite4");
            }
            else if(stg.userinterface.soundtestnum ==4)
            {
                bgm = soundBank.GetCue("infinite3");
            }
           

            bgm.Play();
        }

        public void pause()
        {
            
            // Only se_revolve follows the pause flag: it pauses while playing and resumes only if
            // it was paused.
            if (stg.PAUSE)
            {
                if (se_revolve.IsPlaying)
                {
                    se_revolve.Pause();
                }
            }
            else
            {
                if (se_revolve.IsPaused)
                {
                    se_revolve.Resume();
                }
            }
            
        }
    }
}
