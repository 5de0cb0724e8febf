/*
 * An in-game debug editor that lets a gamepad change per-stage, per-sector render settings kept in
 * stg.dbd.dbd[stage][sector]: character and background lights, fog, a tone curve, bloom, the
 * shadow light, an enemy spawner and a save action. All of its work happens inside Draw while
 * stg.debugpause is set, and each paused frame runs in a fixed order. First it draws the panel,
 * the cursor, any colour picker and the current page's rows. Then it reads the pad to move between
 * pages, items, stages and sectors, and applies stick and trigger edits to the selected entry.
 * Finally it hands the chosen stage and sector to stg.transferdbdtogame. Cursor state lives in
 * fields across frames, and drawcpicker must run between the SpriteBatch Begin and End calls that
 * Draw makes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace _3DSTG
{
	/// <summary>
	/// Reaches all game state through static members of stg. Apart from the right-stick camera
	/// control, it acts only while the debug pause flag is on.
	/// </summary>
	public class Debugmenu : DrawableGameComponent
	{
		/// <summary>
		/// Throws ArgumentNullException when game is null; the class itself stores no game
		/// reference.
		/// </summary>
		public Debugmenu(Microsoft.Xna.Framework.Game game) : base(game)
		{
			if (game == null)
			{
				throw new ArgumentNullException("game");
			}
		}

		/// <summary>
		/// Draw and drawcpicker both use the batch created here, so Draw cannot do useful work
		/// before LoadContent, which the framework runs during component initialisation.
		/// </summary>
		protected override void LoadContent()
		{
			this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
		}

		/// <summary>
		/// Draws the HSV picker for one colour at fixed screen positions, so the caller must
		/// already be between Begin and End. The arrow on the hue ring turns by hsv.X scaled to
		/// degrees, less 150: hue 0.5 gives 0.5*360-150 = 30 degrees. Saturation hsv.Y moves the
		/// sight right and value hsv.Z moves it up across an 86-pixel square, so S = 0, V = 0 puts
		/// it at (317,353) and S = 1, V = 1 at (403,267).
		/// </summary>
		public void drawcpicker(Vector4 hsv)
		{
			// The ring and base square use alphacursor as alpha. Draw resets it to 0 when the
			// cursor moves and adds 0.05 per frame, so the picker reaches full alpha about 20
			// frames after the cursor lands on a colour item.
			this.spriteBatch.Draw(stg.colorcircle, new Vector2(236f, 186f), new Color(1f, 1f, 1f, alphacursor));
			this.spriteBatch.Draw(stg.colorcube, new Vector2(300f, 250f), new Color(1f, 1f, 1f, alphacursor));
			// Keeping the hue but forcing saturation and value to 1 gives the pure hue colour that
			// tints the overlay square, so the square shows the hue being edited whatever S and V
			// are.
			Vector4 huecolor = new Vector4(hsv.X, 1f, 1f, alphacursor);
			huecolor = stg.light.hsv2rgb(huecolor);
			this.spriteBatch.Draw(stg.colorcube2, new Vector2(300f, 250f), new Color(huecolor));
			this.spriteBatch.Draw(stg.colorcube2, new Vector2(300f, 250f), new Color(huecolor));
			this.spriteBatch.Draw(stg.colorarrow, new Vector2(364f, 314f), null, Color.White, MathHelper.ToRadians(hsv.X * 360f - 150f), new Vector2(0f, 3f), new Vector2(1f, 1f), SpriteEffects.None, 0f);
			this.spriteBatch.Draw(stg.colorsight, new Vector2(317f + hsv.Y * 86f, 353f - hsv.Z * 86f), new Color(1f, 1f, 1f, alphacursor));
		}

		/// <summary>
		/// Acts as both update and render for the menu and never reads gameTime, so every rate
		/// below is per call of Draw rather than per second.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			// The right thumbstick steers the camera on every call, paused or not, by up to 2
			// units of rotation and arc per frame at full deflection.
			stg.camera.cameraRotation += stg.gamePadState.ThumbSticks.Right.X * 2f;
			stg.camera.cameraArc += stg.gamePadState.ThumbSticks.Right.Y * 2f;
			if (stg.debugpause)
			{
				// cursorpause counts down by one each frame. Navigation acts only once it reaches
				// 0 and then sets it back to 10, so a held direction repeats at most once every 10
				// frames.
				if (this.cursorpause > 0)
				{
					this.cursorpause--;
				}
				// Layout origin and row pitch. Row 0 holds the page title, row 1 is blank and menu
				// item n sits on row n+1.
				int menux = 100;
				int menuy = 100;
				int lineheight = 20;
				int row = 0;
				// Highest selectable item index on each page, indexed by currentpage 0..8. Page 0
				// has 13: a header, position and colour for each of three lights, then sky and
				// ground headers with a colour each. Page 5 has 0, so its cursor never leaves the
				// title.
				int[] lastitem = new int[]
				{
					13,
					13,
					8,
					1,
					7,
					0,
					4,
					4,
					4
				};
				// Only cursor movement resets this; otherwise it grows each frame.
				this.alphacursor += 0.05f;
				// The panel grows by a tenth per frame and is capped at 1, so it reaches its full
				// 400 by 400 size after 10 frames; at 0.3 it is 120 by 120. Nothing in this class
				// sets it back.
				stg.debugbgcnt += 0.1f;
				if (stg.debugbgcnt > 1f)
				{
					stg.debugbgcnt = 1f;
				}
				this.spriteBatch.Begin();
				// Translucent black panel anchored 30 pixels left of and 20 above the menu origin.
				this.spriteBatch.Draw(stg.dot, new Rectangle(menux - 30, menuy - 20, (int)(400f * stg.debugbgcnt), (int)(400f * stg.debugbgcnt)), new Color(0f, 0f, 0f, 0.4f));
				// Item 0 is the title on row 0. Any other item n is drawn 20 pixels lower than n
				// rows, which puts it on row n+1 and skips the blank row. For item 2 that is 100 +
				// 2*20 + 20 = 160, the position row under Light1.
				if (this.currentitem != 0)
				{
					this.spriteBatch.DrawString(stg.fontArial, ">", new Vector2(menux - 20, menuy + lineheight * this.currentitem + 20), Color.White);
				}
				else
				{
					this.spriteBatch.DrawString(stg.fontArial, ">", new Vector2(menux - 20, menuy + lineheight * this.currentitem), Color.White);
				}
				// Page 0 colour items 3, 6, 9, 11 and 13 get the picker plus R G B and H S V
				// readouts for the selected character light or hemisphere colour.
				if (this.currentpage == 0)
				{
					if (this.currentitem == 3 || this.currentitem == 6 || this.currentitem == 9 || this.currentitem == 11 || this.currentitem == 13)
					{
						// Exactly one of the item tests below matches for these item numbers and
						// overwrites both arrays, so the readout always belongs to the selected
						// entry.
						string[] rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[0].color);
						string[] hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv);
						if (this.currentitem == 3)
						{
							// The picker and the H S V text use the hsv field and the R G B text
							// uses the stored colour field. Edits in this class write only hsv.
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[0].color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv);
						}
						if (this.currentitem == 6)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[1].color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv);
						}
						if (this.currentitem == 9)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[2].color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv);
						}
						if (this.currentitem == 11)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv);
						}
						if (this.currentitem == 13)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv);
						}
						// The readouts sit in two columns 100 pixels apart with three rows at
						// 20-pixel steps. strret cuts each value to five characters.
						this.spriteBatch.DrawString(stg.fontArial, "R  " + rgbtext[0], new Vector2(menux + 180, menuy + 50), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "G  " + rgbtext[1], new Vector2(menux + 180, menuy + 70), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "B  " + rgbtext[2], new Vector2(menux + 180, menuy + 90), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "H  " + hsvtext[0], new Vector2(menux + 280, menuy + 50), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "S  " + hsvtext[1], new Vector2(menux + 280, menuy + 70), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "V  " + hsvtext[2], new Vector2(menux + 280, menuy + 90), Color.White);
					}
				}
				// Same layout as page 0, but for the background light set bglight and the bghemi
				// colours.
				if (this.currentpage == 1)
				{
					if (this.currentitem == 3 || this.currentitem == 6 || this.currentitem == 9 || this.currentitem == 11 || this.currentitem == 13)
					{
						string[] rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[0].color);
						string[] hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv);
						if (this.currentitem == 3)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[0].color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv);
						}
						if (this.currentitem == 6)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[1].color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv);
						}
						if (this.currentitem == 9)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[2].color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv);
						}
						if (this.currentitem == 11)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv);
						}
						if (this.currentitem == 13)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.color);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv);
						}
						this.spriteBatch.DrawString(stg.fontArial, "R  " + rgbtext[0], new Vector2(menux + 180, menuy + 50), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "G  " + rgbtext[1], new Vector2(menux + 180, menuy + 70), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "B  " + rgbtext[2], new Vector2(menux + 180, menuy + 90), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "H  " + hsvtext[0], new Vector2(menux + 280, menuy + 50), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "S  " + hsvtext[1], new Vector2(menux + 280, menuy + 70), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "V  " + hsvtext[2], new Vector2(menux + 280, menuy + 90), Color.White);
					}
				}
				// Fog page: item 4 is the distance fog colour and item 8 the height fog colour.
				if (this.currentpage == 2)
				{
					if (this.currentitem == 4 || this.currentitem == 8)
					{
						string[] rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].dfogcolor);
						string[] hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].dfoghsv);
						if (this.currentitem == 4)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].dfoghsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].dfogcolor);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].dfoghsv);
						}
						if (this.currentitem == 8)
						{
							this.drawcpicker(stg.dbd.dbd[this.cstg][this.csect].hfoghsv);
							rgbtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].hfogcolor);
							hsvtext = this.strret(stg.dbd.dbd[this.cstg][this.csect].hfoghsv);
						}
						this.spriteBatch.DrawString(stg.fontArial, "R  " + rgbtext[0], new Vector2(menux + 180, menuy + 50), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "G  " + rgbtext[1], new Vector2(menux + 180, menuy + 70), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "B  " + rgbtext[2], new Vector2(menux + 180, menuy + 90), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "H  " + hsvtext[0], new Vector2(menux + 280, menuy + 50), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "S  " + hsvtext[1], new Vector2(menux + 280, menuy + 70), Color.White);
						this.spriteBatch.DrawString(stg.fontArial, "V  " + hsvtext[2], new Vector2(menux + 280, menuy + 90), Color.White);
					}
				}
				// The stage and sector being edited show near the top right on every page.
				this.spriteBatch.DrawString(stg.fontArial, this.cstg.ToString() + "   " + this.csect.ToString(), new Vector2(menux + 300, menuy + lineheight), Color.White);
				// Draws the current page's rows. The rows drawn here, the lastitem table and the
				// item numbers tested by the edit code further down all have to agree, or the
				// cursor points at a different line from the one it edits.
				switch (this.currentpage)
				{
				case 0:
					this.spriteBatch.DrawString(stg.fontArial, "PAGE0  CHARA-LIGHT", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Light1", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					// Rotation and arc print only while the position row is selected.
					if (this.currentitem == 2)
					{
						this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].chlight[0].rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].chlight[0].arc, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					}
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					// The 30 by 15 swatch beside the label is coloured by converting the stored
					// hsv, not from the colour field.
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Light2", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					if (this.currentitem == 5)
					{
						this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].chlight[1].rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].chlight[1].arc, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					}
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Light3", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					if (this.currentitem == 8)
					{
						this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].chlight[2].rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].chlight[2].arc, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					}
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  hemisphere Sky", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  hemisphere Ground", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv)));
					row++;
					break;
				case 1:
					this.spriteBatch.DrawString(stg.fontArial, "PAGE1  BG-LIGHT", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Light1", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					if (this.currentitem == 2)
					{
						this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].bglight[0].rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].bglight[0].arc, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					}
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Light2", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					if (this.currentitem == 5)
					{
						this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].bglight[1].rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].bglight[1].arc, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					}
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Light3", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					if (this.currentitem == 8)
					{
						this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].bglight[2].rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].bglight[2].arc, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					}
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  hemisphere Sky", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  hemisphere Ground", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv)));
					row++;
					break;
				case 2:
					// Near and far print with default float formatting, not cut like the picker
					// readouts. Their item numbers 2, 3, 6 and 7 are the ones the trigger code
					// edits.
					this.spriteBatch.DrawString(stg.fontArial, "PAGE2  FOG", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Distance Fog", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    Near      " + stg.dbd.dbd[this.cstg][this.csect].dfog_near, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    Far       " + stg.dbd.dbd[this.cstg][this.csect].dfog_far, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].dfoghsv)));
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  Height Fog", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    Near      " + stg.dbd.dbd[this.cstg][this.csect].hfog_near, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    Far       " + stg.dbd.dbd[this.cstg][this.csect].hfog_far, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    color", new Vector2(menux, menuy + lineheight * row), Color.White);
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 80, menuy + lineheight * row + 5, 30, 15), new Color(stg.light.hsv2rgb(stg.dbd.dbd[this.cstg][this.csect].hfoghsv)));
					row++;
					break;
				case 3:
					// Title and a single EDIT row; the page 3 block after the input handling draws
					// the curve graph.
					this.spriteBatch.DrawString(stg.fontArial, "PAGE3  TONE CURVE", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  EDIT", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					break;
				case 4:
					// Item 1 is the buffer switch handled by the trigger press tests, and items 2
					// to 7 are the six values in screen order.
					this.spriteBatch.DrawString(stg.fontArial, "PAGE4  BLOOM", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  change Bloom Buffer", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  BloomThreshold     " + stg.dbd.dbd[this.cstg][this.csect].gBloomThreshold, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  BlurAmount              " + stg.dbd.dbd[this.cstg][this.csect].gBlurAmount, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  BloomIntensity         " + stg.dbd.dbd[this.cstg][this.csect].gBloomIntensity, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  BaseIntensity           " + stg.dbd.dbd[this.cstg][this.csect].gBaseIntensity, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  BloomSaturation       " + stg.dbd.dbd[this.cstg][this.csect].gBloomSaturation, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  BaseSaturation        " + stg.dbd.dbd[this.cstg][this.csect].gBaseSaturation, new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					break;
				case 5:
					// Title only; lastitem[5] is 0, so no item can be chosen.
					this.spriteBatch.DrawString(stg.fontArial, "PAGE5  MATERIAL", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					break;
				case 6:
					this.spriteBatch.DrawString(stg.fontArial, "PAGE6  SHADOWLIGHT", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  ShadowLight", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "    position", new Vector2(menux, menuy + lineheight * row), Color.White);
					// Unlike pages 0 and 1, the shadow light's rotation, arc and lightDistance
					// show whatever item is selected.
					this.spriteBatch.DrawString(stg.fontArial, "rot  " + stg.dbd.dbd[this.cstg][this.csect].shlight.rot + "   arc  " + stg.dbd.dbd[this.cstg][this.csect].shlight.arc + "   dist   " + stg.dbd.dbd[this.cstg][this.csect].lightDistance, new Vector2(menux + 120, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "   shadowMaxDepth    " + stg.dbd.dbd[this.cstg][this.csect].shadowMaxDepth.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "   shadowperspective    " + stg.dbd.dbd[this.cstg][this.csect].shadowperspective.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					break;
				case 7:
					// Set again every frame from dbattackno, so the pattern name printed below
					// always follows the ATTACK number. An int cast to an enum is not range
					// checked, and an undefined value prints as its number.
					stg.ebm.dq = (stg.DQ)stg.dbattackno;
					this.spriteBatch.DrawString(stg.fontArial, "PAGE7  ENEMY", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  ENEMY              " + stg.dbenemyno.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  MOVE                " + stg.dbmoveno.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  ATTACK           " + stg.dbattackno.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  " + stg.ebm.dq.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					break;
				case 8:
					this.spriteBatch.DrawString(stg.fontArial, "PAGE8  SAVE and STAGE SELECT", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					row++;
					// Items 1 and 2 show the stage and sector being edited, and item 3 saves when
					// A is pressed.
					this.spriteBatch.DrawString(stg.fontArial, "  STAGE              " + this.cstg.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  SECTOR           " + this.csect.ToString(), new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					this.spriteBatch.DrawString(stg.fontArial, "  SAVE            push A", new Vector2(menux, menuy + lineheight * row), Color.White);
					row++;
					break;
				}
				// Page, stage and sector change only while the cursor rests on the title row and
				// no repeat delay is pending. These tests compare pad values with > 1, while the
				// single-step edits further down use == 1.
				if (this.currentitem == 0 && this.cursorpause == 0)
				{
					// Right and left step the page and wrap across 0..8, so left from page 0 gives
					// page 8.
					if (stg.pad.RIGHT > 1)
					{
						this.currentpage++;
						this.cursorpause = 10;
					}
					if (stg.pad.LEFT > 1)
					{
						this.currentpage--;
						this.cursorpause = 10;
					}
					if (this.currentpage > 8)
					{
						this.currentpage = 0;
					}
					if (this.currentpage < 0)
					{
						this.currentpage = 8;
					}
					// The bumpers step the stage and wrap within 0..MAXSTAGE-1, so LB on stage 0
					// gives the last stage.
					if (stg.pad.RB > 1)
					{
						this.cstg++;
						this.cursorpause = 10;
					}
					if (stg.pad.LB > 1)
					{
						this.cstg--;
						this.cursorpause = 10;
					}
					if (this.cstg > stg.MAXSTAGE - 1)
					{
						this.cstg = 0;
					}
					if (this.cstg < 0)
					{
						this.cstg = stg.MAXSTAGE - 1;
					}
					// The trigger buttons step the sector with the same wrap. No value edit below
					// uses item 0, so these presses change nothing else.
					if (stg.pad.RT > 1)
					{
						this.csect++;
						this.cursorpause = 10;
					}
					if (stg.pad.LT > 1)
					{
						this.csect--;
						this.cursorpause = 10;
					}
					if (this.csect > stg.MAXSECTOR - 1)
					{
						this.csect = 0;
					}
					if (this.csect < 0)
					{
						this.csect = stg.MAXSECTOR - 1;
					}
				}
				// Enemy page: right and left step the enemy, move and attack numbers once per
				// press, with no wrap or limit. The A handler below spawns with these numbers.
				if (this.currentpage == 7)
				{
					if (this.currentitem == 1)
					{
						if (stg.pad.RIGHT == 1)
						{
							stg.dbenemyno++;
						}
						if (stg.pad.LEFT == 1)
						{
							stg.dbenemyno--;
						}
					}
					if (this.currentitem == 2)
					{
						if (stg.pad.RIGHT == 1)
						{
							stg.dbmoveno++;
						}
						if (stg.pad.LEFT == 1)
						{
							stg.dbmoveno--;
						}
					}
					if (this.currentitem == 3)
					{
						if (stg.pad.RIGHT == 1)
						{
							stg.dbattackno++;
						}
						if (stg.pad.LEFT == 1)
						{
							stg.dbattackno--;
						}
					}
				}
				// Page 8 items 1 and 2 change stage and sector with the same wrapping as the item
				// 0 shortcuts. They act on == 1 presses regardless of cursorpause.
				if (this.currentpage == 8)
				{
					if (this.currentitem == 1)
					{
						if (stg.pad.RIGHT == 1)
						{
							this.cstg++;
						}
						if (stg.pad.LEFT == 1)
						{
							this.cstg--;
						}
						if (this.cstg > stg.MAXSTAGE - 1)
						{
							this.cstg = 0;
						}
						if (this.cstg < 0)
						{
							this.cstg = stg.MAXSTAGE - 1;
						}
					}
					if (this.currentitem == 2)
					{
						if (stg.pad.RIGHT == 1)
						{
							this.csect++;
						}
						if (stg.pad.LEFT == 1)
						{
							this.csect--;
						}
						if (this.csect > stg.MAXSECTOR - 1)
						{
							this.csect = 0;
						}
						if (this.csect < 0)
						{
							this.csect = stg.MAXSECTOR - 1;
						}
					}
				}
				// Up and down move the cursor once the repeat delay has run out. Each move also
				// restarts the picker fade and the 10-frame delay.
				if (this.cursorpause == 0)
				{
					if (stg.pad.DOWN > 1 || stg.pad.DOWN > 15)
					{
						this.currentitem++;
						this.alphacursor = 0f;
						this.cursorpause = 10;
					}
					if (stg.pad.UP > 1 || stg.pad.UP > 15)
					{
						this.currentitem--;
						this.alphacursor = 0f;
						this.cursorpause = 10;
					}
					// Wrap the cursor at both ends. Going down past the last item returns to 0 and
					// going up from 0 jumps to the last item. Because the bound is read from
					// lastitem[currentpage], currentpage has to be inside 0..8 by this point, which
					// the page wrap above makes sure of.
					if (this.currentitem > lastitem[this.currentpage])
					{
						this.currentitem = 0;
					}
					if (this.currentitem < 0)
					{
						this.currentitem = lastitem[this.currentpage];
					}
				}
				// Stick X edits the selected entry on every frame it is off centre. Light rotation
				// changes by 5 per frame at full deflection and colour saturation (hsv.Y) by 1/30.
				// Holding full right for 30 frames raises saturation by 1.0, and nothing here
				// keeps it in 0..1.
				if (stg.pad.Lstick.X != 0f)
				{
					if (this.currentpage == 0)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[0].rot += stg.pad.Lstick.X * 5f;
						}
						if (this.currentitem == 5)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[1].rot += stg.pad.Lstick.X * 5f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[2].rot += stg.pad.Lstick.X * 5f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.Y = stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.Y = stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.Y = stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.Y = stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.Y = stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.Y + stg.pad.Lstick.X / 30f;
						}
					}
					if (this.currentpage == 1)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[0].rot += stg.pad.Lstick.X * 5f;
						}
						if (this.currentitem == 5)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[1].rot += stg.pad.Lstick.X * 5f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[2].rot += stg.pad.Lstick.X * 5f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.Y = stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.Y = stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.Y = stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.Y = stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.Y = stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.Y + stg.pad.Lstick.X / 30f;
						}
					}
					if (this.currentpage == 2)
					{
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfoghsv.Y = stg.dbd.dbd[this.cstg][this.csect].dfoghsv.Y + stg.pad.Lstick.X / 30f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfoghsv.Y = stg.dbd.dbd[this.cstg][this.csect].hfoghsv.Y + stg.pad.Lstick.X / 30f;
						}
					}
					// Shadow light rotation, on page 6's position row.
					if (this.currentpage == 6 && this.currentitem == 2)
					{
						stg.dbd.dbd[this.cstg][this.csect].shlight.rot += stg.pad.Lstick.X * 5f;
					}
				}
				// Stick Y mirrors the X block: light arc changes by 5 per frame at full deflection
				// and colour value (hsv.Z) by 1/30.
				if (stg.pad.Lstick.Y != 0f)
				{
					if (this.currentpage == 0)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[0].arc -= stg.pad.Lstick.Y * 5f;
						}
						if (this.currentitem == 5)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[1].arc += stg.pad.Lstick.Y * 5f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[2].arc += stg.pad.Lstick.Y * 5f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.Z = stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.Z = stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.Z = stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.Z = stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.Z = stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.Z + stg.pad.Lstick.Y / 30f;
						}
					}
					if (this.currentpage == 1)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[0].arc -= stg.pad.Lstick.Y * 5f;
						}
						if (this.currentitem == 5)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[1].arc += stg.pad.Lstick.Y * 5f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[2].arc += stg.pad.Lstick.Y * 5f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.Z = stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.Z = stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.Z = stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.Z = stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.Z = stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.Z + stg.pad.Lstick.Y / 30f;
						}
					}
					if (this.currentpage == 2)
					{
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfoghsv.Z = stg.dbd.dbd[this.cstg][this.csect].dfoghsv.Z + stg.pad.Lstick.Y / 30f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfoghsv.Z = stg.dbd.dbd[this.cstg][this.csect].hfoghsv.Z + stg.pad.Lstick.Y / 30f;
						}
					}
					if (this.currentpage == 6 && this.currentitem == 2)
					{
						stg.dbd.dbd[this.cstg][this.csect].shlight.arc += stg.pad.Lstick.Y * 5f;
					}
				}
				// The left trigger lowers values and the right trigger raises them in proportion
				// to the pull. Per frame, hue (hsv.X) moves by 1/50 of the pull, fog near and far
				// by 20 times it, bloom values by 1/50 and light distance by 5 times it. At full
				// pull the hue moves 1.0 in 50 frames.
				if (stg.pad.LTf > 0f)
				{
					if (this.currentpage == 0)
					{
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.X = stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.X = stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.X = stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.X - stg.pad.LTf / 50f;
						}
					}
					if (this.currentpage == 1)
					{
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.X = stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.X = stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.X = stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.X - stg.pad.LTf / 50f;
						}
					}
					if (this.currentpage == 2)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfog_near -= stg.pad.LTf * 20f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfog_far -= stg.pad.LTf * 20f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfog_near -= stg.pad.LTf * 20f;
						}
						if (this.currentitem == 7)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfog_far -= stg.pad.LTf * 20f;
						}
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfoghsv.X = stg.dbd.dbd[this.cstg][this.csect].dfoghsv.X - stg.pad.LTf / 50f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfoghsv.X = stg.dbd.dbd[this.cstg][this.csect].hfoghsv.X - stg.pad.LTf / 50f;
						}
					}
					if (this.currentpage == 4)
					{
						// The bloom buffer changes once per press, because LTf must be non-zero
						// and LT must also equal 1.
						if (this.currentitem == 1 && stg.pad.LT == 1)
						{
							stg.func.changebloombuffer(-1);
						}
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBloomThreshold -= stg.pad.LTf / 50f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBlurAmount -= stg.pad.LTf / 50f;
						}
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBloomIntensity -= stg.pad.LTf / 50f;
						}
						if (this.currentitem == 5)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBaseIntensity -= stg.pad.LTf / 50f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBloomSaturation -= stg.pad.LTf / 50f;
						}
						if (this.currentitem == 7)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBaseSaturation -= stg.pad.LTf / 50f;
						}
					}
					if (this.currentpage == 6)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].lightDistance -= stg.pad.LTf * 5f;
						}
						// Max depth and perspective step by a fixed 5 per frame while the trigger
						// is down, however far it is pulled.
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].shadowMaxDepth -= 5f;
						}
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].shadowperspective -= 5f;
						}
						// Runs whenever the left trigger is held on this page, whatever item is
						// selected. It keeps shadowperspective above 0: 3 minus 5 gives -2, which
						// becomes 1.
						if (stg.dbd.dbd[this.cstg][this.csect].shadowperspective <= 0f)
						{
							stg.dbd.dbd[this.cstg][this.csect].shadowperspective = 1f;
						}
					}
				}
				if (stg.pad.RTf > 0f)
				{
					if (this.currentpage == 0)
					{
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.X = stg.dbd.dbd[this.cstg][this.csect].chlight[0].hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.X = stg.dbd.dbd[this.cstg][this.csect].chlight[1].hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.X = stg.dbd.dbd[this.cstg][this.csect].chlight[2].hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].chhemi_skycolor.hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].chhemi_groundcolor.hsv.X + stg.pad.RTf / 50f;
						}
					}
					if (this.currentpage == 1)
					{
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.X = stg.dbd.dbd[this.cstg][this.csect].bglight[0].hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.X = stg.dbd.dbd[this.cstg][this.csect].bglight[1].hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 9)
						{
							stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.X = stg.dbd.dbd[this.cstg][this.csect].bglight[2].hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 11)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].bghemi_skycolor.hsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 13)
						{
							stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.X = stg.dbd.dbd[this.cstg][this.csect].bghemi_groundcolor.hsv.X + stg.pad.RTf / 50f;
						}
					}
					if (this.currentpage == 2)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfog_near += stg.pad.RTf * 20f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfog_far += stg.pad.RTf * 20f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfog_near += stg.pad.RTf * 20f;
						}
						if (this.currentitem == 7)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfog_far += stg.pad.RTf * 20f;
						}
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].dfoghsv.X = stg.dbd.dbd[this.cstg][this.csect].dfoghsv.X + stg.pad.RTf / 50f;
						}
						if (this.currentitem == 8)
						{
							stg.dbd.dbd[this.cstg][this.csect].hfoghsv.X = stg.dbd.dbd[this.cstg][this.csect].hfoghsv.X + stg.pad.RTf / 50f;
						}
					}
					if (this.currentpage == 4)
					{
						if (this.currentitem == 1 && stg.pad.RT == 1)
						{
							stg.func.changebloombuffer(1);
						}
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBloomThreshold += stg.pad.RTf / 50f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBlurAmount += stg.pad.RTf / 50f;
						}
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBloomIntensity += stg.pad.RTf / 50f;
						}
						if (this.currentitem == 5)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBaseIntensity += stg.pad.RTf / 50f;
						}
						if (this.currentitem == 6)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBloomSaturation += stg.pad.RTf / 50f;
						}
						if (this.currentitem == 7)
						{
							stg.dbd.dbd[this.cstg][this.csect].gBaseSaturation += stg.pad.RTf / 50f;
						}
					}
					if (this.currentpage == 6)
					{
						if (this.currentitem == 2)
						{
							stg.dbd.dbd[this.cstg][this.csect].lightDistance += stg.pad.RTf * 5f;
						}
						if (this.currentitem == 3)
						{
							stg.dbd.dbd[this.cstg][this.csect].shadowMaxDepth += 5f;
						}
						if (this.currentitem == 4)
						{
							stg.dbd.dbd[this.cstg][this.csect].shadowperspective += 5f;
						}
						// The matching upper bound: 177 plus 5 gives 182, which becomes 179.
						// Trigger edits on this page therefore cannot push the value to 180 or
						// more, or to 0 or less.
						if (stg.dbd.dbd[this.cstg][this.csect].shadowperspective >= 180f)
						{
							stg.dbd.dbd[this.cstg][this.csect].shadowperspective = 179f;
						}
					}
				}
				// A acts once per press.
				if (stg.pad.A == 1)
				{
					if (this.currentpage == 8 && this.currentitem == 3)
					{
						stg.storage.SaveDebugMenuDataPre();
					}
					// On page 7, A on any item first resets ebm and enm through their initialize
					// methods and then calls enemycreate with the three chosen numbers.
					if (this.currentpage == 7)
					{
						stg.ebm.initialize();
						stg.enm.initialize();
						stg.enm.enemycreate(stg.dbenemyno, stg.dbmoveno, stg.dbattackno);
					}
				}
				// Tone curve editor. On item 1, RB cycles the curve being edited through 0..3 and
				// LB cycles its control point through 0..4, each once per press.
				if (this.currentpage == 3)
				{
					if (this.currentitem == 1)
					{
						if (stg.pad.RB == 1)
						{
							this.currenttone++;
							if (this.currenttone > 3)
							{
								this.currenttone = 0;
							}
						}
						if (stg.pad.LB == 1)
						{
							this.currenttonepoint++;
							if (this.currenttonepoint > 4)
							{
								this.currenttonepoint = 0;
							}
						}
					}
					// Graph area of 259 by 259 pixels behind the 256-sample plot. Value 0 maps to
					// y = 350 + menuy and value 1 maps to 255 pixels higher.
					this.spriteBatch.Draw(stg.dot, new Rectangle(menux + 20, menuy + 95, 259, 259), new Color(0f, 0f, 0f, 0.2f));
					// On page 3 the left stick moves the selected control point on every frame,
					// whatever item is selected. It moves by up to 0.01 per frame in x and y, so a
					// full push for 100 frames crosses the whole 0..1 range.
					switch (this.currenttone)
					{
					// Curve 0 is plotted in white, 1 in red, 2 in green and 3 in blue, each with
					// its own five x and y control arrays.
					case 0:
						stg.dbd.dbd[this.cstg][this.csect].tonefx[this.currenttonepoint] += stg.pad.Lstick.X / 100f;
						stg.dbd.dbd[this.cstg][this.csect].tonefy[this.currenttonepoint] += stg.pad.Lstick.Y / 100f;
						break;
					case 1:
						stg.dbd.dbd[this.cstg][this.csect].tonerx[this.currenttonepoint] += stg.pad.Lstick.X / 100f;
						stg.dbd.dbd[this.cstg][this.csect].tonery[this.currenttonepoint] += stg.pad.Lstick.Y / 100f;
						break;
					case 2:
						stg.dbd.dbd[this.cstg][this.csect].tonegx[this.currenttonepoint] += stg.pad.Lstick.X / 100f;
						stg.dbd.dbd[this.cstg][this.csect].tonegy[this.currenttonepoint] += stg.pad.Lstick.Y / 100f;
						break;
					case 3:
						stg.dbd.dbd[this.cstg][this.csect].tonebx[this.currenttonepoint] += stg.pad.Lstick.X / 100f;
						stg.dbd.dbd[this.cstg][this.csect].toneby[this.currenttonepoint] += stg.pad.Lstick.Y / 100f;
						break;
					}
					// Samples each curve at 256 even inputs t = i/255 by Lagrange interpolation
					// through its five control points. The first curve is stored as its offset
					// from the identity line plus 0.5, so a straight identity curve stores 0.5 in
					// every slot. The colour curves store the value as is.
					for (int i = 0; i < 256; i++)
					{
						this.nowy = 0f;
						this.nowy = stg.func.Lagrange(stg.dbd.dbd[this.cstg][this.csect].tonefx, stg.dbd.dbd[this.cstg][this.csect].tonefy, (float)i / 255f);
						this.tonef[i] = this.nowy + 0.5f - (float)i / 255f;
						this.nowy = stg.func.Lagrange(stg.dbd.dbd[this.cstg][this.csect].tonerx, stg.dbd.dbd[this.cstg][this.csect].tonery, (float)i / 255f);
						this.toner[i] = this.nowy;
						this.nowy = stg.func.Lagrange(stg.dbd.dbd[this.cstg][this.csect].tonegx, stg.dbd.dbd[this.cstg][this.csect].tonegy, (float)i / 255f);
						this.toneg[i] = this.nowy;
						this.nowy = stg.func.Lagrange(stg.dbd.dbd[this.cstg][this.csect].tonebx, stg.dbd.dbd[this.cstg][this.csect].toneby, (float)i / 255f);
						this.toneb[i] = this.nowy;
					}
					// Plots one dot per sample; for the first curve, adding t back and subtracting
					// 0.5 recovers the curve value. A value v lands at y = 350 - 255*v + menuy, so
					// v = 0 sits at 450 and v = 1 at 195.
					for (int i = 0; i < 256; i++)
					{
						this.spriteBatch.Draw(stg.dot, new Vector2(i + 20 + menux, 350f - (this.tonef[i] - 0.5f + (float)i / 255f) * 255f + menuy), new Color(1f, 1f, 1f, 0.6f));
						this.spriteBatch.Draw(stg.dot, new Vector2(i + 20 + menux, 350f - this.toner[i] * 255f + menuy), new Color(1f, 0f, 0f, 0.6f));
						this.spriteBatch.Draw(stg.dot, new Vector2(i + 20 + menux, 350f - this.toneg[i] * 255f + menuy), new Color(0f, 1f, 0f, 0.6f));
						this.spriteBatch.Draw(stg.dot, new Vector2(i + 20 + menux, 350f - this.toneb[i] * 255f + menuy), new Color(0f, 0f, 1f, 0.6f));
					}
					// The control points of all four curves are drawn in darker shades, using the
					// same mapping as the plot.
					for (int i = 0; i < 5; i++)
					{
						for (int j = 0; j < 4; j++)
						{
							switch (j)
							{
							case 0:
								this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonefx[i] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].tonefy[i] * 255f + menuy), new Color(0.5f, 0.5f, 0.5f, 0.6f));
								break;
							case 1:
								this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonerx[i] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].tonery[i] * 255f + menuy), new Color(0.5f, 0f, 0f, 0.6f));
								break;
							case 2:
								this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonegx[i] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].tonegy[i] * 255f + menuy), new Color(0f, 0.5f, 0f, 0.6f));
								break;
							case 3:
								this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonebx[i] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].toneby[i] * 255f + menuy), new Color(0f, 0f, 0.5f, 0.6f));
								break;
							}
						}
					}
					// The selected point blinks yellow: its red and green follow the sine of
					// gamecnt*20 degrees, which repeats every 18 counts of gamecnt.
					switch (this.currenttone)
					{
					case 0:
						this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonefx[this.currenttonepoint] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].tonefy[this.currenttonepoint] * 255f + menuy), new Color((float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), 0f, 0.8f));
						break;
					case 1:
						this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonerx[this.currenttonepoint] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].tonery[this.currenttonepoint] * 255f + menuy), new Color((float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), 0f, 0.8f));
						break;
					case 2:
						this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonegx[this.currenttonepoint] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].tonegy[this.currenttonepoint] * 255f + menuy), new Color((float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), 0f, 0.8f));
						break;
					case 3:
						this.spriteBatch.Draw(stg.dot, new Vector2(stg.dbd.dbd[this.cstg][this.csect].tonebx[this.currenttonepoint] * 255f + 20f + menux, 350f - stg.dbd.dbd[this.cstg][this.csect].toneby[this.currenttonepoint] * 255f + menuy), new Color((float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), (float)Math.Sin(MathHelper.ToRadians(stg.gamecnt * 20)), 0f, 0.8f));
						break;
					}
				}
				// Sets stg.debugmenulight from the page: 1 on page 0, 2 on page 1, 3 on page 6 and
				// 0 on every other page.
				if (this.currentpage == 0)
				{
					stg.debugmenulight = 1;
				}
				else
				{
					if (this.currentpage == 1)
					{
						stg.debugmenulight = 2;
					}
					else
					{
						if (this.currentpage == 6)
						{
							stg.debugmenulight = 3;
						}
						else
						{
							stg.debugmenulight = 0;
						}
					}
				}
				// Everything drawn above, including the drawcpicker calls, falls inside this one
				// Begin/End pair.
				this.spriteBatch.End();
				// Called after all of this frame's edits, so it receives values that already
				// include them.
				stg.transferdbdtogame(this.cstg, this.csect);
			}
		}

		/// <summary>
		/// Cuts a string to its first five characters: 0.123456 becomes 0.123 and -0.12345 becomes
		/// -0.12. Strings of five characters or fewer come back unchanged.
		/// </summary>
		private string lencheck(string str)
		{
			if (str.Length > 5)
			{
				str = str.Remove(5, str.Length - 5);
			}
			return str;
		}

		/// <summary>
		/// Formats X, Y and Z with the default float ToString of the current culture, each cut by
		/// lencheck. W is not shown.
		/// </summary>
		private string[] strret(Vector4 ft)
		{
			return new string[]
			{
				this.lencheck(ft.X.ToString()),
				this.lencheck(ft.Y.ToString()),
				this.lencheck(ft.Z.ToString())
			};
		}

		/// <summary>
		/// Created in LoadContent and shared by Draw and drawcpicker.
		/// </summary>
		private SpriteBatch spriteBatch;

		/// <summary>
		/// Menu page 0..8, wrapped in Draw before it indexes lastitem.
		/// </summary>
		private int currentpage;

		/// <summary>
		/// Selected row on the page: 0 for the title, up to lastitem for the page.
		/// </summary>
		private int currentitem;

		/// <summary>
		/// Frames left before navigation may act again; Draw counts it down to 0.
		/// </summary>
		private int cursorpause;

		/// <summary>
		/// Alpha for the colour picker images; reset on cursor movement.
		/// </summary>
		private float alphacursor;

		/// <summary>
		/// Tone curve being edited: 0 is the curve drawn white, and 1, 2 and 3 are the red, green
		/// and blue curves. RB on page 3 item 1 wraps it within 0..3.
		/// </summary>
		public int currenttone;

		/// <summary>
		/// Control point 0..4 of the selected curve that the left stick moves.
		/// </summary>
		public int currenttonepoint;

		/// <summary>
		/// Stage index into stg.dbd.dbd; every change made in Draw wraps it to 0..MAXSTAGE-1.
		/// </summary>
		public int cstg;

		/// <summary>
		/// Sector index into stg.dbd.dbd[cstg]; every change made in Draw wraps it to
		/// 0..MAXSECTOR-1.
		/// </summary>
		public int csect;

		/// <summary>
		/// 256 samples of the first tone curve, kept as the offset from identity plus 0.5.
		/// </summary>
		private float[] tonef = new float[256];

		/// <summary>
		/// 256 samples of the red curve; toneg and toneb hold the green and blue curves the same
		/// way, as plain values.
		/// </summary>
		private float[] toner = new float[256];

		private float[] toneg = new float[256];

		private float[] toneb = new float[256];

		private float nowx;

		/// <summary>
		/// Holds each Lagrange result briefly inside the sampling loop.
		/// </summary>
		private float nowy;
	}
}
