/*
 * Keeps a fixed pool of player shots in which a slot is in use while its life is above 0. update
 * calls moving on each live shot; moving advances the shot, projects it to screen pixels and frees
 * it once it leaves the screen or ages out. draw reads the screen position that moving last stored
 * and tests each live shot against enemies and then bosses. A hit applies damage, spawns
 * particles, adds score and multipliers on kills, and frees the shot. All of this runs through
 * shared global state on stg.
 */
using Microsoft.Xna.Framework;									//これを使う事を宣言
using Microsoft.Xna.Framework.Graphics;                         //SpriteBatch等の機能を使用する為
using Microsoft.Xna.Framework.Input;                            //キーボード操作等を使用する為

namespace _3DSTG															//名前空間を宣言
{
	public class ShotManager
	{
		public Matrix ypr;
		/// <summary>
		/// Slots are reused rather than reallocated, and setting life to 0 is what frees a slot.
		/// </summary>
		public Shot[] shot = new Shot[stg.MAXSHOT];
		/// <summary>
		/// Initializes a new instance of the ShotManager class.
		/// </summary>
		public ShotManager()
		{
			// Every slot gets an object here, so update and draw can read life on any index
			// without a null check.
			for (int i = 0; i < stg.MAXSHOT; i++) {
				shot[i] = new Shot();
				shot[i].life = 0;
			}
		}
		/// <summary>
		/// Frees every slot but keeps the existing Shot objects.
		/// </summary>
		public void initialize()
		{
			for (int i = 0; i < stg.MAXSHOT; i ++) {
				shot[i].life = 0;
			}
		}
		/// <summary>
		/// cnt counts frames since the shot was spawned and also limits its lifetime.
		/// </summary>
		public void moving(Shot shot)
		{
			shot.cnt ++;
			// The first call only counts, so a new shot is drawn once at its spawn point before it
			// starts to move.
			if (shot.cnt > 1) {
				if (shot.type == 0) {
					shot.pos.X += shot.movex;
				}
				// Type 1 re-locks Y and Z to the player's rotated position each frame, then adds
				// movey along the camera-rotated Y axis. The offset therefore stays fixed relative
				// to the player instead of building up, while X still advances by movex.
				if (shot.type == 1) {
					Vector3 mvpos = new Vector3(0f, shot.movey, 0f);
					mvpos = Vector3.Transform(mvpos, stg.camera.ypr);
					shot.pos.X += shot.movex;
					shot.pos.Y = stg.jiki.rotpos.Y;
					shot.pos.Z = stg.jiki.rotpos.Z;
					shot.pos += mvpos;
				}
			}
			// Converts the world position to screen pixels, and the hit tests in draw work in that
			// screen space.
			shot.spos = stg.camera.viewport.Project(shot.pos, stg.projection, stg.view, stg.camera.gamematrix);
			// The shot is freed once it is more than 210 pixels past the right edge or 200 pixels
			// past the left edge, or at cnt 61, so it lives for at most 60 moves.
			if (shot.spos.X > stg.DISPLAYWIDTH + 210 || shot.spos.X < -200 || shot.cnt > 60) {
				shot.life = 0;
			}
		}
		public void update()
		{
			int sc;
			for (sc = 0; sc < stg.MAXSHOT; sc++ ) {
				if (shot[sc].life > 0) {
					moving(shot[sc]);
				}
			}
		}
		/// <summary>
		/// Despite its name, this handles shot collisions, damage and scoring.
		/// </summary>
		public void draw(SpriteBatch spriteBatch)
		{
			int sc;
			int ec;
			int bc;
			for (sc = 0; sc < stg.MAXSHOT; sc++ ) {
				if (shot[sc].life > 0) {
					//敵に当たったかどうか
					for (ec = 0; ec < stg.MAXENEMY; ec++ ) {
						// Re-checking the shot's life stops a shot already used up by an earlier
						// enemy in this loop from hitting a second one.
						if (stg.enm.enemy[ec].framein && stg.enm.enemy[ec].life > 0 && shot[sc].life > 0) {
							Vector3 epos = stg.enm.enemy[ec].spos;
							// With r = edatarot[type,2], the box spans X from epos.X-100-r to
							// epos.X-50+r and Y within ±r. For example, with r 20 and X 400, it
							// runs from 280 to 370, left of the enemy's screen point.
							if (epos.X -50 + stg.gdata.edatarot[stg.enm.enemy[ec].type,2] > shot[sc].spos.X && epos.X-50 - stg.gdata.edatarot[stg.enm.enemy[ec].type,2] - 50 < shot[sc].spos.X &&
							    epos.Y + stg.gdata.edatarot[stg.enm.enemy[ec].type,2] > shot[sc].spos.Y && epos.Y - stg.gdata.edatarot[stg.enm.enemy[ec].type,2] < shot[sc].spos.Y) {
								// Damage is 5, 10 for a type 1 shot, or 12 for a type 0 shot while
								// shotboostcnt is active.
								stg.enm.enemy[ec].life -= 5;
								if (shot[sc].type == 1) {
									stg.enm.enemy[ec].life -= 5;
								} else {
									if (stg.gsys.shotboostcnt > 0) {
										stg.enm.enemy[ec].life -= 7;
									}
								}
								// Each of the two particles scans the ring from particle2daddpoint
								// for a slot with life 0, wrapping to 0 at MAXPARTICLE2D.
								for (int i = 0; i < 2; i ++) {
									while (stg.efm.particle2d[stg.efm.particle2daddpoint].life != 0) {
										stg.efm.particle2daddpoint ++;
										if (stg.efm.particle2daddpoint >= stg.MAXPARTICLE2D) {
											stg.efm.particle2daddpoint = 0;
										}
									}
									stg.efm.particle2d[stg.efm.particle2daddpoint].pos = shot[sc].pos;
									stg.efm.particle2d[stg.efm.particle2daddpoint].pos.X += 4;
									stg.efm.particle2d[stg.efm.particle2daddpoint].life = 30;
									stg.efm.particle2d[stg.efm.particle2daddpoint].move.X = -1f + (stg.getrndfminus() * 0.5f);
									stg.efm.particle2d[stg.efm.particle2daddpoint].move.Y = (stg.getrndfminus() * 0.5f);
									stg.efm.particle2d[stg.efm.particle2daddpoint].move.Z = (stg.getrndfminus() * 0.5f);
									stg.efm.particle2d[stg.efm.particle2daddpoint].type = shot[sc].type;
								}
								// Shake is 4 or 5 frames, and the knockback along +X is 0.09 for
								// type 0 and 0.12 for type 1.
								stg.enm.enemy[ec].hitquake = shot[sc].type + 4;
								stg.enm.enemy[ec].pos.X += ((shot[sc].type + 3) * 0.03f);
								if (stg.enm.enemy[ec].life <= 0) {
									stg.enm.dead(stg.enm.enemy[ec], epos);
									if (stg.gametype == stg.GAMETYPE.ENDLESS) {
										stg.gsys.inf_enemydestroyed++;
									}
									//ダメージを与えた攻撃が特殊(拡散レーザー)による攻撃だった場合は
									//通常レーザーよりも多くの倍率を付与する
									if (shot[sc].type == 1) {
										// The increment comes before scoring, so this kill already
										// counts at the raised multiplier. For example, with
										// lasermultiply going from 2 to 3, itemgetcnt 4 and value
										// 100, arcade score rises by 1200.
										stg.gsys.lasermultiply ++;
										if (stg.saveData.showlasermultiplier && stg.gametype == stg.GAMETYPE.ARCADE) {
											//倍率演出スタート
											int dnum = 0;
											// Takes the first multidraw slot with life 0, counting
											// from index 0.
											while (stg.efm.multidraw[dnum].life != 0) {
												dnum ++;
											}
											stg.efm.multidraw[dnum].life = 60;
											stg.efm.multidraw[dnum].multi = stg.gsys.lasermultiply;
											// The random spread is scaled by the multiplier, so
											// the popup scatters wider as the multiplier grows.
											stg.efm.multidraw[dnum].pos.X =-5f + stg.enm.enemy[ec].pos.X + (stg.getrndf() - 0.5f) * stg.gsys.lasermultiply * 0.3f;
											stg.efm.multidraw[dnum].pos.Y = stg.enm.enemy[ec].pos.Y + (stg.getrndf() - 0.5f) * stg.gsys.lasermultiply * 0.7f;
											stg.efm.multidraw[dnum].pos.Z = stg.enm.enemy[ec].pos.Z + (stg.getrndf() - 0.5f) * stg.gsys.lasermultiply * 0.7f;
										}
										if (stg.saveData.showlasermultiplier && stg.gametype == stg.GAMETYPE.ENDLESS) {
											//倍率演出スタート
											int dnum = 0;
											while (stg.efm.multidraw[dnum].life != 0) {
												dnum ++;
											}
											stg.efm.multidraw[dnum].life = 60;
											stg.efm.multidraw[dnum].multi = (int)stg.gsys.infinitemultiplier;
											stg.efm.multidraw[dnum].pos.X =-5f + stg.enm.enemy[ec].pos.X + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.3f;
											stg.efm.multidraw[dnum].pos.Y = stg.enm.enemy[ec].pos.Y + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.7f;
											stg.efm.multidraw[dnum].pos.Z = stg.enm.enemy[ec].pos.Z + (stg.getrndf() - 0.5f) * (int)stg.gsys.infinitemultiplier * 0.7f;
										}
										if (stg.gametype == stg.GAMETYPE.ARCADE) {
											stg.gsys.score += stg.gsys.lasermultiply * stg.gsys.itemgetcnt * stg.gdata.edatarot[stg.enm.enemy[ec].type,1];
										} else {
											// For example, with multiplier 2.5 and value 10, score
											// rises by 5000. Outside hyper mode the multiplier
											// then drops by bonusratio, but never below 1.
											stg.gsys.score += (int)(200 * stg.gsys.infinitemultiplier * stg.gdata.edatarot[stg.enm.enemy[ec].type,1]);
											if (stg.gsys.hypercnt <= 0) {
												stg.gsys.infinitemultiplier -= stg.gsys.bonusratio;
												if (stg.gsys.infinitemultiplier < 1) {
													stg.gsys.infinitemultiplier = 1;
												}
											}
										}
										// Rank only grows from kills by the type 1 shot.
										stg.gsys.rankcount += stg.gsys.lasermultiply; 
									} else {
										if (stg.saveData.showlasermultiplier && stg.gametype == stg.GAMETYPE.ENDLESS) {
											//倍率演出スタート
											int dnum = 0;
											while (stg.efm.multidraw[dnum].life != 0) {
												dnum ++;
											}
											stg.efm.multidraw[dnum].life = 60;
											stg.efm.multidraw[dnum].multi = 1;
											stg.efm.multidraw[dnum].pos.X =-5f + stg.enm.enemy[ec].pos.X + (stg.getrndf() - 0.5f) * 0.3f;
											stg.efm.multidraw[dnum].pos.Y = stg.enm.enemy[ec].pos.Y + (stg.getrndf() - 0.5f) * 0.7f;
											stg.efm.multidraw[dnum].pos.Z = stg.enm.enemy[ec].pos.Z + (stg.getrndf() - 0.5f) * 0.7f;
										}
										// Normal-shot kills build the endless multiplier by 0.3
										// for types up to 3 and 1.5 for the others, while laser
										// kills spend it.
										if (stg.gametype == stg.GAMETYPE.ARCADE) {
											stg.gsys.score += stg.gsys.itemgetcnt * stg.gdata.edatarot[stg.enm.enemy[ec].type,1];
										} else {
											stg.gsys.score += 200 * stg.gdata.edatarot[stg.enm.enemy[ec].type,1];
											if (stg.enm.enemy[ec].type <= 3) {
												stg.gsys.infinitemultiplier += 0.3f;
											} else {
												stg.gsys.infinitemultiplier += 1.5f;
											}
										}
									}
									if (stg.gametype == stg.GAMETYPE.ENDLESS) {
										//敵がアイテム所有者だった場合はアイテムを出現させる
										if (stg.enm.enemy[ec].type == 7) {
											// The item is placed at the enemy's screen position.
											stg.itm.create(stg.enm.enemy[ec].spos, stg.func.getitem());
										}
									}
								}
								if (stg.enm.enemy[ec].type == 7) {
									// This runs on every hit on a type 7 enemy, whether or not the
									// enemy died.
									stg.CreateGameObjects_item(stg.enm.enemy[ec].pos);
								}
								// The shot is used up, and its hit effect plays at the enemy's
								// world position.
								shot[sc].life = 0;
								if (shot[sc].type == 0) {
									stg.efm.createshot(stg.enm.enemy[ec].pos, 15);
								}
								if (shot[sc].type == 1) {
									stg.efm.createlaser(stg.enm.enemy[ec].pos, 25);
								}
							}
						}
					}
					//ボスキャラに当たったかどうかの判定
					for (bc = 0; bc < 3; bc ++) {
						// Bosses are skipped while bossescapeflag is set, and a shot freed by an
						// enemy hit can no longer reach them.
						if (stg.bsm.boss[bc].life > 0 && shot[sc].life > 0 && stg.bsm.bossescapeflag == 0) {
							Vector3 bpos = stg.bsm.boss[bc].spos;
							// Uses a circular screen-space test whose radius is bdatarot[type,2].
							if (Vector3.Distance(stg.bsm.boss[bc].spos, shot[sc].spos) < stg.gdata.bdatarot[stg.bsm.boss[bc].type,2]) {
								stg.bsm.boss[bc].life -= 5;
								// In endless mode each boss hit adds 0.005 to the multiplier, or
								// 0.015 for a type 1 shot.
								if (stg.gametype == stg.GAMETYPE.ENDLESS) {
									stg.gsys.infinitemultiplier += 0.005f;
									if (shot[sc].type == 1) {
										stg.gsys.infinitemultiplier += 0.01f;
									}
								}
								if (shot[sc].type == 1) {
									stg.bsm.boss[bc].life -= 5;
								} else {
									if (stg.gsys.shotboostcnt > 0) {
										stg.bsm.boss[bc].life -= 7;
									}
								}
								for (int i = 0; i < 2; i ++) {
									while (stg.efm.particle2d[stg.efm.particle2daddpoint].life != 0) {
										stg.efm.particle2daddpoint ++;
										if (stg.efm.particle2daddpoint >= stg.MAXPARTICLE2D) {
											stg.efm.particle2daddpoint = 0;
										}
									}
									stg.efm.particle2d[stg.efm.particle2daddpoint].pos = shot[sc].pos;
									stg.efm.particle2d[stg.efm.particle2daddpoint].pos.X += 1;
									stg.efm.particle2d[stg.efm.particle2daddpoint].life = 30;
									stg.efm.particle2d[stg.efm.particle2daddpoint].move.X = -1f + (stg.getrndfminus() * 0.5f);
									stg.efm.particle2d[stg.efm.particle2daddpoint].move.Y = (stg.getrndfminus() * 0.5f);
									stg.efm.particle2d[stg.efm.particle2daddpoint].move.Z = (stg.getrndfminus() * 0.5f);
									stg.efm.particle2d[stg.efm.particle2daddpoint].type = shot[sc].type;
								}
								stg.bsm.boss[bc].hitquake = shot[sc].type + 4;
								if (stg.bsm.boss[bc].life <= 0) {
									stg.camera.quakecnt = 10;
									// The blur centre is the boss's normalised screen position;
									// for example, X 640 on a 1280-wide display gives 0.5.
									stg.camera.blurx = bpos.X / stg.DISPLAYWIDTH;
									stg.camera.blury = bpos.Y / stg.DISPLAYHEIGHT;
									if (stg.gametype == stg.GAMETYPE.ARCADE) {
										stg.gsys.score += stg.gdata.bdatarot[stg.bsm.boss[bc].type,1] * stg.gsys.itemgetcnt;
									} else {
										// Endless scoring reads the row five below the boss type,
										// not the arcade row.
										stg.gsys.score += (int)(stg.gdata.bdatarot[stg.bsm.boss[bc].type + 5,1] * stg.gsys.infinitemultiplier);
									}
								}
								// Unlike enemy hits, the hit effect here plays at the shot's own
								// position.
								shot[sc].life = 0;
								if (shot[sc].type == 0) {
									stg.efm.createshot(shot[sc].pos, 15);
								}
								if (shot[sc].type == 1) {
									stg.efm.createlaser(shot[sc].pos, 25);
								}
							}
						}
					}
				}
			}
		}
	}
}
