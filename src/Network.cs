/*
 * Runs a two-player PlayerMatch session, one Update call per frame, that swaps global ranking
 * tables between two consoles and logs progress in a ten-line message list. With no session,
 * Update calls UpdateMenuScreen, which asks for sign-in, searches through JoinSession on a
 * countdown and switches to CreateSession after repeated empty searches. With a session,
 * UpdateNetworkSession sends and reads packets of ten ranking rows, and the session is disposed on
 * exit input, wait timeout, session end or transfer limits. Reaching transfer thresholds sets
 * stg.globalrankingsortflag. The sign-in checks fill shared stg profile and friend state.
 */
namespace _3DSTG
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Net;




    public class Network : Game
    {
        /// <summary>
        /// Session sizes given to Create and Find: one local player, two in total.
        /// </summary>
        const int maxGamers = 2;
        const int maxLocalGamers = 1;
        NetworkSession networkSession;
	    PacketWriter packetWriter = new PacketWriter();
	    PacketReader packetReader = new PacketReader();
	    string errorMessage;
        public string upmessage;
	    /// <summary>
	    /// Message log with index 0 newest; written by updatesystemmessage, drawn by DrawMessage.
	    /// </summary>
	    public string[] systemmessage;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Consecutive Find calls that returned no sessions; more than three switches to creating a
        /// session.
        /// </summary>
        int sessionsearchtimes;
        /// <summary>
        /// Ticks spent alone in a session, counted once per five game frames in
        /// UpdateNetworkSession.
        /// </summary>
        int joinwaitingtimes;
        /// <summary>
        /// Ranking packets sent and received; each carries ten rows, so 100 packets cover 1000 rows
        /// and the count doubles as a percentage.
        /// </summary>
        public int sendtimes;
        public int receivetimes;

        /// <summary>
        /// Frames since the last sign of progress; several paths reset it, and passing 1500 resets
        /// the search state in Update.
        /// </summary>
        public int forcefinishcnt;


        /// <summary>
        /// Menu state: create wins over join; joinsessioncnt counts frames down to the next search.
        /// </summary>
        bool createsessionflag;
        bool joinsessionflag = true;
        int joinsessioncnt;
        /// <summary>
        /// Set once stg.pad.Y reads 0, so with no session a Y value still held on entry cannot
        /// leave the screen at once.
        /// </summary>
        public bool YBflag;
        public bool exitflag;


        /// <summary>
        /// Frames since init; exit input is ignored for the first ten.
        /// </summary>
        public int networkcnt;

        /// <summary>
        /// Must run before init, Update or Draw, since it creates the SpriteBatch and the message
        /// array that init clears.
        /// </summary>
        public void initialize(GraphicsDevice graphicsdevice)
        {
            spriteBatch = new SpriteBatch(graphicsdevice);
		    systemmessage = new string[10];
		    for(int i=0;i<10;i++){
			    systemmessage[i]="";
		    }
        }

        /// <summary>
        /// Resets counters and flags for a fresh visit to the network screen; it leaves any open
        /// session in place.
        /// </summary>
        public void init()
        {
            stg.multithread = true;

            sessionsearchtimes = 0;
		    joinwaitingtimes = 0;
		    createsessionflag=false;
		    joinsessionflag=true;
		    joinsessioncnt=0;
            forcefinishcnt=0;

            sendtimes =0;
		    receivetimes=0;
            networkcnt = 0;
            YBflag = false;
            exitflag = false;

		    for(int i=0;i<10;i++){
			    systemmessage[i]="";
		    }
        }




        /// <summary>
        /// Per-frame entry point; any exception inside the session logic is caught and discarded so
        /// the frame continues.
        /// </summary>
        public void Update(GameTime gameTime)
        {
		    networkcnt++;
            forcefinishcnt++;

            // Only counters and flags are reset here; an open session stays open.
            if (forcefinishcnt > 1500 )
            {
                forcefinishcnt = 0;
                sessionsearchtimes = 0;
                joinwaitingtimes = 0;
                createsessionflag = false;
                joinsessionflag = true;
                joinsessioncnt = 0;
                forcefinishcnt = 0;
            }

            if( stg.pad.Y == 0 ){
                YBflag = true;	
            }

            if (networkcnt == 1)
            {
                updatesystemmessage("Network Update Begin.");
            }


            try
            {
                if (networkSession == null)
                {
                    //Update our menu screen
                    UpdateMenuScreen();

                    // Four empty searches make sessionsearchtimes 4, so the next menu update
                    // creates a session instead.
                    if (sessionsearchtimes > 3)
                    {
                        createsessionflag = true;
                        sessionsearchtimes = 0;
                    }

				    // Without a session, leaving needs ten frames and YBflag; inside a session
				    // YBflag is not checked.
				    if( stg.pad.Y>=2 && networkcnt > 10 && YBflag ){
					    //ネットワーク画面から抜ける
					    stg.networkflag = false;
				    }

				    if( exitflag && networkcnt > 10 && YBflag ){
					    if( stg.servermode ){
						    stg.servercnt = 180;		//タイトルから先の時間から10秒間限定で可能になる。
					    }
					    stg.networkflag = false;
				    }

                }
                else
                {
                    //Update our network session
                    UpdateNetworkSession();
				
				    if( stg.pad.Y>=2 && networkcnt > 10 ){
					    //ネットワーク画面から抜ける
					    networkSession.Dispose();
					    networkSession = null;
					    stg.networkflag = false;
				    }

				    if( exitflag && networkcnt > 10 ){
					    if( stg.servermode ){
						    stg.servercnt = 180;		//タイトルから先の時間から10秒間限定で可能になる。
					    }
					    networkSession.Dispose();
					    networkSession = null;
					    stg.networkflag = false;
				    }

				    // Each increment takes five game frames, so 181 increments mean roughly 905
				    // frames alone before quitting and searching again.
				    if( joinwaitingtimes>180 ){
					    //2ユーザーが見つからなければ切断
					    networkSession.Dispose();
					    networkSession = null;
					    joinwaitingtimes = 0;
					    joinsessionflag = true;
					    updatesystemmessage("Quit session.");
				    }

                }



            }
            catch (Exception) {  };
        }
        /// <summary>
        /// Does nothing while the Guide is shown, then tries sign-in, then a pending create, then
        /// the join countdown. After an empty search sets joinsessioncnt to 300, each call
        /// decrements it, logs "Searching..." at 10 and calls JoinSession at 0, about 300 frames
        /// later. Resetting forcefinishcnt keeps the 1500-frame reset from firing while this runs.
        /// </summary>
        void UpdateMenuScreen()
        {
		    if( Microsoft.Xna.Framework.GamerServices.Guide.IsVisible )return;
            try
            {
			
			    if(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count == 0)
			    {
				    // User is not signed in, so show the sign-in guide.
				    Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
			    }
			    else 
			    if(createsessionflag == true)	{
				    createsessionflag = false;
                    forcefinishcnt=0;
				    CreateSession();
			    }
			    else 
			    if( joinsessionflag == true){
				    if(joinsessioncnt>0)joinsessioncnt--;
				    if(joinsessioncnt==10)updatesystemmessage("Searching...");
                    forcefinishcnt=0;
				    if( joinsessioncnt == 0){
					    joinsessionflag = false;
					    JoinSession();
				    }
			    }

            } catch (Exception) {};


        }
        /// <summary>
        /// If Create throws, networkSession stays null and the menu loop continues;
        /// createsessionflag is already cleared.
        /// </summary>
        void CreateSession()
        {
		    updatesystemmessage("Creating session.");
            try
            {
                //2人用のセッションを作る
            networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, maxLocalGamers, maxGamers); 
            HookSessionEvents();
            }
            catch (Exception) {  };
        }
        /// <summary>
        /// Find blocks until it returns; the using block disposes the collection after joining its
        /// first entry.
        /// </summary>
        void JoinSession()
        {
            try
            {
                // Search for sessions
                using (AvailableNetworkSessionCollection availableSessions =
                                   NetworkSession.Find(NetworkSessionType.PlayerMatch,
                                                       maxLocalGamers, null))
                {
                    if (availableSessions.Count == 0)
                    {
                        // Counts the miss and re-arms a 300-frame countdown before the next
                        // search.
                        sessionsearchtimes++;
                        joinsessionflag = true;
                        joinsessioncnt = 300;
                        return;
                    }
                    else{
                        // セッションをjoinする。
                        networkSession = NetworkSession.Join(availableSessions[0]);
						updatesystemmessage("Session found.");
                        HookSessionEvents();
                    }
                }
            }
            catch (Exception) {  };
        }
        /// <summary>
        /// Needs networkSession already assigned; CreateSession and JoinSession call it right
        /// after.
        /// </summary>
        void HookSessionEvents()
        {
            try
            {
            networkSession.GamerJoined += GamerJoinedEventHandler;
            networkSession.GamerLeft += GamerLeftEventHandler;
            networkSession.SessionEnded += SessionEndedEventHandler;
            }
            catch (Exception) { };
        }
        /// <summary>
        /// A new peer restarts transfer counting from zero and holds off the 1500-frame reset.
        /// </summary>
        void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e)
        {
            try
            {
            int gamerIndex = networkSession.AllGamers.IndexOf(e.Gamer);	//とりあえずつかわない
		    updatesystemmessage(e.Gamer.Gamertag + " joined session.");
            sendtimes = 0;
            receivetimes = 0;
            forcefinishcnt = 0;
        }
        catch (Exception) { };
        }
        void GamerLeftEventHandler(object sender, GamerLeftEventArgs e)
        {
            try
            {
			    int gamerIndex = networkSession.AllGamers.IndexOf(e.Gamer);	//とりあえずつかわない
			    updatesystemmessage(e.Gamer.Gamertag + " left session.");
            }
            catch (Exception) { };
        }
        /// <summary>
        /// Disposes the session and returns to searching; if more than five packets went each way,
        /// the ranking sort is requested.
        /// </summary>
        void SessionEndedEventHandler(object sender, NetworkSessionEndedEventArgs e)
        {
            try
            {
            networkSession.Dispose();
            networkSession = null;

			sessionsearchtimes = 0;
			joinwaitingtimes = 0;
			joinsessionflag=true;
			forcefinishcnt=0;
			updatesystemmessage("Quit session.");
			
			if( sendtimes>5 && receivetimes>5){
				stg.globalrankingsortflag = true;
				sendtimes=0;
				receivetimes=0;
				updatesystemmessage("Updating...");
			}

            }
            catch (Exception) { };
        }
        /// <summary>
        /// Every fifth stg.gamecnt it sends through UpdateLocalGamer and counts waiting time; then
        /// it pumps the session and reads packets. UpdateLocalGamer may dispose the session, hence
        /// the null checks before Update and reading.
        /// </summary>
        void UpdateNetworkSession()
        {
            try
            {
			    if( stg.gamecnt % 5 == 0 ){
				    if( networkSession != null && networkSession.AllGamers.Count >= 1 ){
					    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
					    {
						    UpdateLocalGamer(gamer);											////データ送受信
					    }
				    }
				    if( networkSession != null && networkSession.AllGamers.Count == 1 ){
                        // Logs "Waiting..." at counts 0, 60, 120 and so on, about every 300 game
                        // frames.
                        if (joinwaitingtimes % 60 == 0)
                        {
                            updatesystemmessage("Waiting...");
                        }
					    forcefinishcnt=0;
					    joinwaitingtimes++;
				    }



			    }
                if (networkSession != null)
                {
                    networkSession.Update();                                                    //システム更新
                }
                if (networkSession == null)return;
                foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                {
                    ReadIncomingPackets(gamer);												//データ受信処理
			    }
            }
            catch (Exception) { };
        }

        public void endnetwork()
        {
            if (networkSession != null)
            {
                networkSession.Dispose();
                networkSession = null;
            }
        }

        /// <summary>
        /// Decides per local gamer. A client left alone quits. A host left alone after at least
        /// five packets each way requests the sort but keeps the session. A client after 100
        /// packets each way quits and requests the sort. Otherwise, with two gamers present, it
        /// sends rows sendtimes*10 to sendtimes*10+9; for sendtimes 3 that is rows 30–39.
        /// </summary>
        void UpdateLocalGamer(LocalNetworkGamer gamer)
        {
            try
            {
			if( gamer.IsHost == false && networkSession.AllGamers.Count == 1 ){
				networkSession.Dispose();
				networkSession = null;
				sessionsearchtimes = 0;
				joinwaitingtimes = 0;
				joinsessionflag=true;
				sendtimes=0;
				receivetimes=0;
				forcefinishcnt=0;
				updatesystemmessage("Quit session.");
			}
			if( gamer.IsHost == true && networkSession.AllGamers.Count == 1 && sendtimes>=5 && receivetimes>=5){
				stg.globalrankingsortflag = true;
				sendtimes=0;
				receivetimes=0;
				updatesystemmessage("Updating...");
				joinwaitingtimes=0;
			}
			if( gamer.IsHost == false && sendtimes>=100 && receivetimes>=100){
				networkSession.Dispose();
				networkSession = null;
				sessionsearchtimes = 0;
				joinwaitingtimes = 0;
				joinsessionflag=true;
				stg.globalrankingsortflag = true;
				sendtimes=0;
				receivetimes=0;
				forcefinishcnt=0;
				updatesystemmessage("Quit session.");
				updatesystemmessage("Updating...");
			}
			else {
                if (networkSession.AllGamers.Count > 1)
                {

                for (int i = 0; i < 10;i++ )
                {
                    // Six values per row, in the same order ReadIncomingPackets reads them back.
                    if(sendtimes<100 )packetWriter.Write(stg.saveData.globalhiscore[i+(sendtimes*10)]);						//送信!!
                    if (sendtimes < 100)packetWriter.Write(stg.saveData.globalscorename[i + (sendtimes * 10)]);
                    if (sendtimes < 100)packetWriter.Write(stg.saveData.globalscoreinfo[i + (sendtimes * 10)]);

                    if (sendtimes < 100)packetWriter.Write(stg.saveData.globalhiscore_end[i + (sendtimes * 10)]);						//送信!!
                    if (sendtimes < 100)packetWriter.Write(stg.saveData.globalscorename_end[i + (sendtimes * 10)]);
                    if (sendtimes < 100) packetWriter.Write(stg.saveData.globalscoreinfo_end[i + (sendtimes * 10)]);
                }
                if (sendtimes < 100)
                {
                    gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);                    // Send it over the network.
                    sendtimes++;
                }

			    }

                // The log entry is later rewritten by DrawMessage to show sendtimes as a
                // percentage.
                if (sendtimes == 2) updatesystemmessage("Sending Ranking Data...");
		    }
		
            }
            catch (Exception) { };
        }


        /// <summary>
        /// Drains every waiting packet; packets from remote gamers fill rows receivetimes*10 to +9
        /// of the stg receive arrays, so with receivetimes 5 they go to rows 50–59.
        /// </summary>
        void ReadIncomingPackets(LocalNetworkGamer gamer)
        {
            try
            {
            // Keep reading while there is data available for this gamer.
            while (gamer.IsDataAvailable)
            {
                // Read a single packet from the network.
                NetworkGamer sender;
                gamer.ReceiveData(packetReader, out sender);                          //送られてきたデータの読み込みがここ

                // Discard packets sent by local gamers: we already know their state!
                if (!sender.IsLocal)
                {
				for (int i = 0; i < 10;i++ )
				{
					if(receivetimes<100){
						stg.hiscorereceive[i+receivetimes*10] = packetReader.ReadInt32();									////!!受け取ったスコアデータを入れる場所
						stg.scorenamereceive[i + receivetimes * 10] = packetReader.ReadString();
						stg.scoreinforeceive[i + receivetimes * 10] = packetReader.ReadString();
						stg.hiscorereceive_end[i+receivetimes*10] = packetReader.ReadInt32();									////!!受け取ったスコアデータを入れる場所
						stg.scorenamereceive_end[i + receivetimes * 10] = packetReader.ReadString();
						stg.scoreinforeceive_end[i + receivetimes * 10] = packetReader.ReadString();
					}
				}
				// Counts every remote packet, even past 100 when no values are stored.
				receivetimes++;
				if( receivetimes==2 )updatesystemmessage("Receiving Ranking Data...");
                }
            }
            }
            catch (Exception) { };
        }

        /// <summary>
        /// Logs the line that DrawMessage draws in a cycling colour.
        /// </summary>
        public void updated()
        {
		    updatesystemmessage("GLOBAL RANKING Updated!");
        }


        /// <summary>
        /// NetworkGamerの描画を行う
        /// </summary>
        /// <param name="gameTime">経過時間</param>
        public void Draw(GameTime gameTime)
        {
            if (networkSession == null)
            {
                DrawMessage();
            }
            else
            {
                DrawMessage();
            }
        }
	
        void DrawMenuScreen()
        {
            string message = string.Empty;
            if (!string.IsNullOrEmpty(errorMessage))
                message += "Error: " + errorMessage.Replace(". ", ". ") + "  ";

            spriteBatch.Begin();

		    stg.userinterface.drawfont(0, message, new Vector2(160,160), 20, new Vector2(1.0f,1.0f), Color.White, 1, false, spriteBatch );

            if (upmessage != null)
            {
			    stg.userinterface.drawfont(0, message, new Vector2(160,100), 20, new Vector2(1.0f,1.0f), Color.White, 1, false, spriteBatch );
            }

            if (networkSession != null)
            {
		        stg.userinterface.drawfont(0, ""+networkSession.LocalGamers.Count, new Vector2(360,320), 20, new Vector2(1.0f,1.0f), Color.White, 1, false, spriteBatch );
		        stg.userinterface.drawfont(0, ""+networkSession.AllGamers.Count, new Vector2(360,340), 20, new Vector2(1.0f,1.0f), Color.White, 1, false, spriteBatch );
            }

            spriteBatch.End();
        }


        /// <summary>
        /// Darkens a panel, blinks the title (shown when gamemodecnt % 70 is 31–69, 39 of every 70
        /// frames) and draws the log newest first, 25 pixels apart.
        /// </summary>
        void DrawMessage()
        {

            spriteBatch.Begin();

            spriteBatch.Draw(stg.dot, new Rectangle(250, 200, 780, 350), new Color(0f, 0f, 0f, 0.6f));

            if (stg.gamemodecnt % 70 > 30)
            {
                stg.userinterface.drawfont(0, "NETWORK UPDATING", new Vector2(390, 250), 30, new Vector2(1.3f, 1.4f), Color.White, 1, false, spriteBatch);
            }
		
            for(int i=0;i<10;i++){
			
                string tempmessage = systemmessage[i];
                // Once an entry reaches exactly 100% it is no longer rewritten.
                if (tempmessage != "Sending Ranking Data...100%" && tempmessage != "Receiving Ranking Data...100%")
                {
                    // Only the local copy is cut to its first four characters to test for a
                    // progress entry; for sendtimes 37 the entry becomes "Sending Ranking
                    // Data...37%".
                    if (tempmessage.Length > 8) tempmessage = tempmessage.Remove(4, tempmessage.Length - 4);
                    if (tempmessage == "Send") systemmessage[i] = "Sending Ranking Data..." + sendtimes.ToString() + "%";
                    if (tempmessage == "Rece") systemmessage[i] = "Receiving Ranking Data..." + receivetimes.ToString() + "%";
                }

			    Color fontcolor=Color.White;
			    if( systemmessage[i] == "GLOBAL RANKING Updated!" ){
				    fontcolor = stg.func.getcolor2(stg.gamecnt*10);
			    }
                try
                {
                stg.userinterface.drawfont(0, systemmessage[i], new Vector2(320, (310 + (i * 25))), 22, new Vector2(1.0f, 1.0f), fontcolor, 1, false, spriteBatch);
                }
                catch (Exception) { };
            }
            spriteBatch.End();
        }


        void DrawNetworkSession()
        {
            spriteBatch.Begin();
            spriteBatch.End();
        }
	
        void DrawMessage(string message)
        {
            if (!BeginDraw())
                return;

            spriteBatch.Begin();

            stg.userinterface.drawfont(0, message, new Vector2(160, 160), 20, new Vector2(1.0f, 1.0f), Color.White, 1, false, spriteBatch);

            spriteBatch.End();

            EndDraw();
        }
	
	
        /// <summary>
        /// Shifts entries down one, dropping index 9, and puts the new text at index 0.
        /// </summary>
        void updatesystemmessage(string str)
        {
            for(int i=9;i>0;i--){
                systemmessage[i]=systemmessage[i-1];
            }
            systemmessage[0]=str;
        }
	
        /// <summary>
        /// Reads the signed-in gamer for stg.controllingPlayer. If present, it caches the profile
        /// and region, turns off japanese for any region but "JP", loads the friend list once when
        /// signed in to Live, and sets check_storage. If absent, it clears the profile and either
        /// shows sign-in when forcesignin is set or goes on to the storage check.
        /// </summary>
        public void checksigninpretitle()
        {
		    stg.gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[stg.controllingPlayer];
		    if( stg.gamer != null ){
			    if( stg.profile == null )stg.profile = stg.gamer.GetProfile();
			    stg.regiontext = stg.profile.Region.ToString();
			    if( stg.regiontext != "JP" )stg.japanese = false;
			    if( stg.getfriendflag == false ){
				    int i=0;
				    if( stg.gamer.IsSignedInToLive == true ){
					    // Friends fill stg.friendgamertag from index 0, and the loop count becomes
					    // stg.friendcount.
					    foreach (FriendGamer frienduser in stg.gamer.GetFriends() )
					    {
						    stg.friendgamertag[i] = frienduser.Gamertag;
						    i++;
					    }
					    stg.getfriendflag = true;
					    stg.friendcount = i;
				    }
				    else{
					    stg.friendcount=0;
				    }
			    }
			    stg.check_storage = true;
		    }
		    else{
			    stg.profile = null;
			    stg.regiontext = "";
			    if( stg.forcesignin == true ){
				    if(Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)return;
				    Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
			    }
			    else {
				    stg.check_storage = true;
			    }
		    }
        }
	
	
        /// <summary>
        /// Same profile and friend handling as checksigninpretitle, but it never sets
        /// check_storage, and on sign-out it clears getfriendflag so friends load again after the
        /// next sign-in.
        /// </summary>
        public void checksigniningame()
        {
		    stg.gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[stg.controllingPlayer];
		
		
		    if( stg.gamer != null ){
			    if( stg.profile == null )stg.profile = stg.gamer.GetProfile();
			    stg.regiontext = stg.profile.Region.ToString();
			    if( stg.regiontext != "JP" )stg.japanese = false;
			
			    if( stg.getfriendflag == false ){
				    int i=0;
				    if( stg.gamer.IsSignedInToLive == true ){
					    foreach (FriendGamer frienduser in stg.gamer.GetFriends() )
					    {
						    stg.friendgamertag[i] = frienduser.Gamertag;
						    i++;
					    }
					    stg.getfriendflag = true;
					    stg.friendcount = i;
				    }
				    else{
					    stg.friendcount=0;
				    }
			    }
		    }
		    else{
			    stg.getfriendflag = false;
			    stg.profile = null;
			    stg.regiontext = "";
			    if( stg.forcesignin == true ){
				    if(Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)return;
				    Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
			    }
		    }
        }


    }
}
