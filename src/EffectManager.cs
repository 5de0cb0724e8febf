/*
 * Keeps fixed-size pools of effect records for a 3D shooter: line-segment sparks, screen-projected
 * light particles, model multi-draw records and distortion records. All records are allocated once
 * in the constructor and reused by setting their life. The create methods claim a free spark slot
 * by scanning forward from sparkaddpoint and count it in sparkscnt. update advances each live
 * spark through moving, ages and projects the light particles, then writes each spark's trail
 * endpoints and fading colors into the shared stg.sparksvertices buffer, two vertices per slot.
 * initialize clears the lives between uses without reallocating, and a particle-system subclass at
 * the end only fills in emitter settings.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG {

/// <summary>
/// pos is the world position and spos is its screen projection, refreshed on each update while life
/// is positive.
/// </summary>
public class Particle2D {	//light particle
	public Vector3 pos = new Vector3();
	public Vector3 spos = new Vector3();
	public Vector3 move = new Vector3();
	public int life = 0;
	public int type = 0;
}

public class Multidraw {	//3d model multi draw
	public Vector3 pos = new Vector3();
	public Vector3 spos = new Vector3();
	public int life = 0;
	public int multi = 0;
}

public class Distortion {	//distortion particle
	public Vector3 spos = new Vector3();
	public int life = 0;
	public int type = 0;
	public float size = 0;
}

/// <summary>
/// pos is the current head, expos the head one step earlier and exexpos two steps earlier; the
/// drawn segment runs from exexpos to pos, so a spark's streak spans two steps of motion.
/// </summary>
public class Sparks {		//spark particle

	public Vector3 pos = new Vector3();
	public Vector3 expos = new Vector3();
	public Vector3 exexpos = new Vector3();
	public Vector3 move = new Vector3();
	public Vector3 gravity = new Vector3();

	public int life = 0;
	public int cnt = 0;
	public int type = 0;
}

public class EffectManager {
	/// <summary>
	/// sparkscnt has to match the number of slots whose life is nonzero, because create's slot
	/// search relies on it to end. sparkaddpoint is where that search starts.
	/// </summary>
	public Sparks[] sparks = new Sparks[stg.MAXSPARKS];
	public int sparkscnt = 0;
	public int sparkaddpoint = 0;

	public int reflectfinishcnt = 0;

	public Particle2D[] particle2d = new Particle2D[stg.MAXPARTICLE2D];
	public int particle2daddpoint = 0;

	/// <summary>
	/// The size 70 is a literal that the constructor and initialize loops repeat, so all three must
	/// change together.
	/// </summary>
	public Multidraw[] multidraw = new Multidraw[70];

	public Distortion[] distortion = new Distortion[stg.MAXDISTORTION];

	public EffectManager() {
		for(int i=0;i<stg.MAXSPARKS;i++) {
			sparks[i] = new Sparks();
		}
		sparkscnt = 0;
		sparkaddpoint = 0;

		reflectfinishcnt = 0;

		for(int i=0;i<stg.MAXPARTICLE2D;i++) {
			particle2d[i] = new Particle2D();
		}

		for(int i=0;i<70;i++) { //multidraw
			multidraw[i] = new Multidraw();
		}

		for(int i=0;i<stg.MAXDISTORTION;i++) {	//distortion
			distortion[i] = new Distortion();
		}
	}
	
	/// <summary>
	/// Zeroing the spark positions as well as the lives keeps dead slots collapsed at the origin in
	/// the vertex buffer. Other fields are left alone because every create method overwrites them.
	/// </summary>
	public void initialize() {
		sparkscnt = 0;
		sparkaddpoint = 0;
		for(int i=0;i<stg.MAXSPARKS;i++) {
			sparks[i].life = 0;
			sparks[i].cnt = 0;
			sparks[i].pos = Vector3.Zero;
			sparks[i].exexpos = Vector3.Zero;
			sparks[i].expos = Vector3.Zero;
		}

		for(int i=0;i<stg.MAXPARTICLE2D;i++) {
			particle2d[i].life = 0;
		}

		for(int i=0;i<70;i++) { //multidraw
			multidraw[i].life = 0;
		}

		for(int i=0;i<stg.MAXDISTORTION;i++) {	//distortion
			distortion[i].life = 0;
		}
	}

	public void update() {
		for(int i=0;i<stg.MAXSPARKS;i++) {
			if(sparks[i].life > 0) {	//particle life judge
				moving(sparks[i]);
			}
		}

		for(int i=0;i<stg.MAXPARTICLE2D;i++) {	//2d light particle
			if(particle2d[i].life > 0) {
				// Speed decays by 0.9 per frame, e.g. a move of length 1 is about 0.35 after 10
				// frames. The particle keeps gliding to a stop until its life runs out.
				particle2d[i].life--;
				particle2d[i].move *= 0.9f;
				particle2d[i].pos += particle2d[i].move;
				// Viewport.Project maps the world point to screen coordinates using the
				// projection, view and world matrices, with depth in Z.
				particle2d[i].spos = stg.camera.viewport.Project(particle2d[i].pos,stg.projection,stg.view,stg.camera.gamematrix);
			}
		}
		
		// Positions are written for every slot, but dead slots have both endpoints zeroed, so they
		// collapse to a single point. Colors are written only for live slots.
		for(int i=0;i<stg.MAXSPARKS;i++) {
			stg.sparksvertices[i*2].Position = sparks[i].exexpos;
			stg.sparksvertices[i*2+1].Position = sparks[i].pos;
			if(sparks[i].life > 0) {
				// Colors fade as cnt rises. A live spark is drawn with cnt at most 59, e.g. type 0
				// at cnt 59 gives a tail of R 78, G 91, B 26, so these casts stay non-negative for
				// the lifetimes the create methods set.
				if(stg.efm.sparks[i].type == 0 || stg.efm.sparks[i].type == 1) {
					stg.sparksvertices[i*2].Color.R = (byte)(255 - sparks[i].cnt * 3);
					stg.sparksvertices[i*2].Color.G = (byte)(150 - sparks[i].cnt * 1);
					stg.sparksvertices[i*2].Color.B = (byte)(50 - sparks[i].cnt * 0.4f);
					stg.sparksvertices[i*2+1].Color.R = (byte)(255 - sparks[i].cnt * 3);
					stg.sparksvertices[i*2+1].Color.G = (byte)(255 - sparks[i].cnt * 3);
					stg.sparksvertices[i*2+1].Color.B = (byte)(255 - sparks[i].cnt * 3);
				}
				// Types 2 and 3 give a blue tail. With type 3's life of 100, cnt reaches 99 and
				// the head fades to 57.
				if(stg.efm.sparks[i].type == 2 || stg.efm.sparks[i].type == 3) {
					stg.sparksvertices[i*2].Color.R = (byte)(50 - sparks[i].cnt * 0.4f);
					stg.sparksvertices[i*2].Color.G = (byte)(150 - sparks[i].cnt * 1);
					stg.sparksvertices[i*2].Color.B = (byte)(255 - sparks[i].cnt * 2);
					stg.sparksvertices[i*2+1].Color.R = (byte)(255 - sparks[i].cnt * 2);
					stg.sparksvertices[i*2+1].Color.G = (byte)(255 - sparks[i].cnt * 2);
					stg.sparksvertices[i*2+1].Color.B = (byte)(255 - sparks[i].cnt * 2);
				}
				// Type 5, the rain, is drawn as a dim gray streak that fades to black.
				if(stg.efm.sparks[i].type == 5) {
					stg.sparksvertices[i*2].Color.R = (byte)(60 - sparks[i].cnt);
					stg.sparksvertices[i*2].Color.G = (byte)(60 - sparks[i].cnt);
					stg.sparksvertices[i*2].Color.B = (byte)(60 - sparks[i].cnt);
					stg.sparksvertices[i*2+1].Color.R = (byte)(120 - sparks[i].cnt * 2);
					stg.sparksvertices[i*2+1].Color.G = (byte)(120 - sparks[i].cnt * 2);
					stg.sparksvertices[i*2+1].Color.B = (byte)(120 - sparks[i].cnt * 2);
				}
				if(stg.efm.sparks[i].type == 9) {
					stg.sparksvertices[i*2].Color.R = (byte)(255 - sparks[i].cnt * 3);
					stg.sparksvertices[i*2].Color.G = (byte)(130 - sparks[i].cnt );
					stg.sparksvertices[i*2].Color.B = (byte)(70 - sparks[i].cnt * 0.4f);
					stg.sparksvertices[i*2+1].Color.R = (byte)(255 - sparks[i].cnt * 3);
					stg.sparksvertices[i*2+1].Color.G = (byte)(205 - sparks[i].cnt * 3);
					// Unlike the other channels, 155 - cnt*3 goes negative after cnt 51 (e.g. -22
					// at cnt 59), so Math.Max holds it at 0.
					stg.sparksvertices[i*2+1].Color.B = (byte)Math.Max(0, 155 - sparks[i].cnt * 3);
				}
			}
		}

	}


	/// <summary>
	/// Called by update only for sparks with life above 0. Each call shifts the trail history,
	/// moves the head, applies drag or gravity and ages the spark.
	/// </summary>
	public void moving(Sparks sparks) {
		sparks.cnt++;
		// For the first three steps both trail points are pinned to the head. The zeroed history
		// of a reused slot is therefore never drawn as a line back to the origin. From step 4 the
		// history shifts down one step per call.
		if(sparks.cnt<=3) {
			sparks.exexpos = sparks.pos;
			sparks.expos = sparks.pos;
		} else {
			sparks.exexpos = sparks.expos;
			sparks.expos = sparks.pos;
		}
		sparks.pos.X += sparks.move.X;
		sparks.pos.Y += sparks.move.Y;
		sparks.pos.Z += sparks.move.Z;

		// While life is above 40 (the first 20 steps of a 60-life spark) the velocity keeps 98%
		// per step. After that only gravity acts, lowering Y speed by 0.007 per step until it
		// falls below -0.3.
		if(sparks.type == 0 || sparks.type == 9) {		//general spark, exploding spark
			if(sparks.life > 40) {
				sparks.move.X *= 0.98f;
				sparks.move.Y *= 0.98f;
				sparks.move.Z *= 0.98f;
			}
			if(sparks.move.Y > -0.3f) {
				sparks.move.Y -= 0.007f;	//fall
			}
		} else {	//laser or shot spark
			// All other types keep 95% of their velocity per step and get no gravity, e.g. a speed
			// of 1 drops to about 0.36 after 20 steps.
			sparks.move.X *= 0.95f;
			sparks.move.Y *= 0.95f;
			sparks.move.Z *= 0.95f;
		}

		if(sparks.life > 0) {
			sparks.life--;
		}
		// This runs at most once per spark, because update skips sparks whose life is already 0.
		// sparkscnt therefore drops by exactly one for each spark created.
		if(sparks.life <= 0) {
			sparkscnt--;
			sparks.pos = new Vector3(0,0,0);
			sparks.exexpos = new Vector3(0,0,0);
			sparks.expos = new Vector3(0,0,0);
		}
	}

	

	//=== creating effect ===============================================

	public void create(Vector3 pos, int num) {	//general spark
		// Once the pool is full, the remaining requested sparks are silently dropped. The
		// direction is normalized and then each axis is scaled by its own random factor, so the
		// scaling changes direction as well as speed.
		for(int i=0;i < num;i++) {
			if(sparkscnt < stg.MAXSPARKS) {
				// Finds a slot with life 0. This loop ends only because sparkscnt < MAXSPARKS means a
				// free slot exists, so sparkscnt must always equal the number of live sparks.
				while(sparks[sparkaddpoint].life != 0) {
					sparkaddpoint++;
					if(sparkaddpoint >= stg.MAXSPARKS) {
						sparkaddpoint = 0;
					}
				}
				sparks[sparkaddpoint].type = 0;
				sparks[sparkaddpoint].cnt = 0;
				sparks[sparkaddpoint].life = 60;
				sparks[sparkaddpoint].pos.X = pos.X;
				sparks[sparkaddpoint].pos.Y = pos.Y;
				sparks[sparkaddpoint].pos.Z = pos.Z;
				sparks[sparkaddpoint].move.Y = stg.getrndf()-0.3f;
				sparks[sparkaddpoint].move.X = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move.Z = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move = Vector3.Normalize(sparks[sparkaddpoint].move);
				sparks[sparkaddpoint].move.X *= (stg.getrndf()*0.5f);
				sparks[sparkaddpoint].move.Y *= (stg.getrndf()*0.5f);
				sparks[sparkaddpoint].move.Z *= (stg.getrndf()*0.5f);
				sparkscnt++;
			}
		}
	}

	/// <summary>
	/// Same spawn rules as create except for type 9, which selects the orange coloring with the
	/// clamped blue channel.
	/// </summary>
	public void createmiss(Vector3 pos, int num) {	//miss effect
		for(int i=0;i < num;i++) {
			if(sparkscnt < stg.MAXSPARKS) {
				while(sparks[sparkaddpoint].life != 0) {
					sparkaddpoint++;
					if(sparkaddpoint >= stg.MAXSPARKS) {
						sparkaddpoint = 0;
					}
				}
				sparks[sparkaddpoint].type = 9;
				sparks[sparkaddpoint].cnt = 0;
				sparks[sparkaddpoint].life = 60;
				sparks[sparkaddpoint].pos.X = pos.X;
				sparks[sparkaddpoint].pos.Y = pos.Y;
				sparks[sparkaddpoint].pos.Z = pos.Z;
				sparks[sparkaddpoint].move.Y = stg.getrndf()-0.3f;
				sparks[sparkaddpoint].move.X = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move.Z = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move = Vector3.Normalize(sparks[sparkaddpoint].move);
				sparks[sparkaddpoint].move.X *= (stg.getrndf()*0.5f);
				sparks[sparkaddpoint].move.Y *= (stg.getrndf()*0.5f);
				sparks[sparkaddpoint].move.Z *= (stg.getrndf()*0.5f);
				sparkscnt++;
			}
		}
	}

	/// <summary>
	/// Type 3 with life 100 and a 0.7 speed factor, so these sparks outlast and outrun the general
	/// ones.
	/// </summary>
	public void createblueexplo(Vector3 pos, int num) {	//player type2 laser exploded spark
		for(int i=0;i < num;i++) {
			if(sparkscnt < stg.MAXSPARKS) {
				while(sparks[sparkaddpoint].life != 0) {
					sparkaddpoint++;
					if(sparkaddpoint >= stg.MAXSPARKS) {
						sparkaddpoint = 0;
					}
				}
				sparks[sparkaddpoint].type = 3;
				sparks[sparkaddpoint].cnt = 0;
				sparks[sparkaddpoint].life = 100;
				sparks[sparkaddpoint].pos.X = pos.X;
				sparks[sparkaddpoint].pos.Y = pos.Y;
				sparks[sparkaddpoint].pos.Z = pos.Z;
				sparks[sparkaddpoint].move.Y = stg.getrndf()-0.3f;
				sparks[sparkaddpoint].move.X = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move.Z = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move = Vector3.Normalize(sparks[sparkaddpoint].move);
				sparks[sparkaddpoint].move.X *= (stg.getrndf()*0.7f);
				sparks[sparkaddpoint].move.Y *= (stg.getrndf()*0.7f);
				sparks[sparkaddpoint].move.Z *= (stg.getrndf()*0.7f);
				sparkscnt++;
			}
		}
	}

	/// <summary>
	/// The start point is jittered around a point one unit toward -X from pos. The -2.0 X offset
	/// makes the raw direction lean further toward -X before normalizing.
	/// </summary>
	public void createshot(Vector3 pos, int num) {	//player type1 bullet spark
		for(int i=0;i < num;i++) {
			if(sparkscnt < stg.MAXSPARKS) {
				while(sparks[sparkaddpoint].life != 0) {
					sparkaddpoint++;
					if(sparkaddpoint >= stg.MAXSPARKS) {
						sparkaddpoint = 0;
					}
				}
				sparks[sparkaddpoint].type = 1;
				sparks[sparkaddpoint].cnt = 0;
				sparks[sparkaddpoint].life = 60;
				sparks[sparkaddpoint].pos.X = pos.X - 1 + stg.getrndf()*0.5f;
				sparks[sparkaddpoint].pos.Y = pos.Y - 0.25f + stg.getrndf()*0.5f;
				sparks[sparkaddpoint].pos.Z = pos.Z - 0.25f + stg.getrndf()*0.5f;
				sparks[sparkaddpoint].move.Y = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move.X = stg.getrndf()-2.0f;
				sparks[sparkaddpoint].move.Z = stg.getrndf()-0.4f;
				sparks[sparkaddpoint].move = Vector3.Normalize(sparks[sparkaddpoint].move);
				sparks[sparkaddpoint].move.X *= (stg.getrndf()*0.8f);
				sparks[sparkaddpoint].move.Y *= (stg.getrndf()*0.5f);
				sparks[sparkaddpoint].move.Z *= (stg.getrndf()*0.5f);
				sparkscnt++;
			}
		}
	}

	/// <summary>
	/// Type 2 with a 1.8 factor on Y and Z against 0.6 on X, so the spray spreads wider across the
	/// X axis than along it.
	/// </summary>
	public void createlaser(Vector3 pos, int num) {	//player type2 exploded spark
		for(int i=0;i < num;i++) {
			if(sparkscnt < stg.MAXSPARKS) {
				while(sparks[sparkaddpoint].life != 0) {
					sparkaddpoint++;
					if(sparkaddpoint >= stg.MAXSPARKS) {
						sparkaddpoint = 0;
					}
				}
				sparks[sparkaddpoint].type = 2;
				sparks[sparkaddpoint].cnt = 0;
				sparks[sparkaddpoint].life = 60;
				sparks[sparkaddpoint].pos.X = pos.X - 1 + stg.getrndf()*0.5f;
				sparks[sparkaddpoint].pos.Y = pos.Y - 0.25f + stg.getrndf()*0.5f;
				sparks[sparkaddpoint].pos.Z = pos.Z - 0.25f + stg.getrndf()*0.5f;
				sparks[sparkaddpoint].move.Y = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move.X = stg.getrndf()-1.5f;
				sparks[sparkaddpoint].move.Z = stg.getrndf()-0.5f;
				sparks[sparkaddpoint].move = Vector3.Normalize(sparks[sparkaddpoint].move);
				sparks[sparkaddpoint].move.X *= (stg.getrndf()*0.6f);
				sparks[sparkaddpoint].move.Y *= (stg.getrndf()*1.8f);
				sparks[sparkaddpoint].move.Z *= (stg.getrndf()*1.8f);
				sparkscnt++;
			}
		}
	}
	/// <summary>
	/// Always tries to spawn 40 drops in a fixed box, ignoring any caller position. The velocity is
	/// not normalized, and type 5 gets the uniform 0.95 decay in moving.
	/// </summary>
	public void createrain() {	//rain
		for(int i=0;i < 40;i++) {
			if(sparkscnt < stg.MAXSPARKS) {
				while(sparks[sparkaddpoint].life != 0) {
					sparkaddpoint++;
					if(sparkaddpoint >= stg.MAXSPARKS) {
						sparkaddpoint = 0;
					}
				}
				sparks[sparkaddpoint].type = 5;
				sparks[sparkaddpoint].cnt = 0;
				sparks[sparkaddpoint].life = 60;
				sparks[sparkaddpoint].pos.X = stg.getrndf()*80-20;
				sparks[sparkaddpoint].pos.Y = (stg.getrndf()-0.5f)*5+25;
				sparks[sparkaddpoint].pos.Z = stg.getrndf()*80-40;
				sparks[sparkaddpoint].move.X = stg.getrndf()-0.5f-1.5f;
				sparks[sparkaddpoint].move.Y = stg.getrndf()-0.5f-1.5f;
				sparks[sparkaddpoint].move.Z = (stg.getrndf()-0.5f)*0.5f;

				sparkscnt++;
			}
		}
	}
}

/// <summary>
/// Fills in settings for a particle emitter. The constructor only forwards the game and content
/// manager to ParticleSystem, and InitializeSettings supplies the texture, particle budget,
/// lifetime, velocities, colors and sizes.
/// </summary>
class ProjectileTrailParticleSystem : ParticleSystem
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public ProjectileTrailParticleSystem(Game game, ContentManager content)
        : base(game, content)
    {
    }


    /// <summary>
    /// Sets the trail particle system parameters.
    /// </summary>
    protected override void InitializeSettings(ParticleSettings settings)
    {
        settings.TextureName = "Textures/particle/explo";

		settings.type = 1;

        settings.MaxParticles = 2500;

        settings.Duration = TimeSpan.FromSeconds(1);

        settings.DurationRandomness = 0.5f;

        settings.EmitterVelocitySensitivity = -0.5f;

        settings.MinHorizontalVelocity = 0;
        settings.MaxHorizontalVelocity = 1;

        settings.MinVerticalVelocity = -0.5f;
        settings.MaxVerticalVelocity = 0.5f;

        settings.EndVelocity = 0.05f;

        // Gravity points along -X, so particles drift toward -X over their lifetime.
        settings.Gravity = new Vector3(-10, 0, 0);

        settings.MinColor = new Color(64, 96, 128, 255);
        settings.MaxColor = new Color(255, 255, 255, 128);

        settings.MinRotateSpeed = 0;
        settings.MaxRotateSpeed = 0;

        settings.MinStartSize = 1.5f;
        settings.MaxStartSize = 1.5f;

        settings.MinEndSize = 2;
        settings.MaxEndSize = 2.5f;
    }
}
}
