/*
 * Runs a zombie infection game mode as a server plugin. It forces the infect gametype and its
 * settings on server load, on map change and on fast restart. It gives each spawning player a
 * loadout for their team, awards points and streak rewards when a hit is lethal, and sells
 * weapons, perks and walker health through chat commands. Per-player state lives in six Hashtables
 * keyed by XUID. OnPlayerSpawned has to run for a player before the other handlers touch them,
 * because it creates the entries that they all unbox. OnPlayerDamaged fills Points, Kills and
 * MKill, and OnSay spends Points against prices that setup writes into the server config; AXIS
 * players are the walkers and ALLIES the survivors.
 */
using System;
using System.Collections;
using Addon;

namespace mw3zombie
{
    /// <summary>
    /// Derives from the CPlugin base of the Addon library; the override methods are the entry
    /// points the host invokes, and the remaining methods are helpers reached from them.
    /// </summary>
    public class mw3zombie : CPlugin
    {
        /// <summary>
        /// Set by the first OnMapChange so that the forced fast_restart there happens once per
        /// plugin instance; nothing resets it to false afterwards.
        /// </summary>
        bool selfloaded = false;
        //Add variables
        Hashtable Points;
        /// <summary>
        /// Kills counts kills made in the current life and drives the streak messages and the
        /// kill-count awards. OnPlayerSpawned zeroes it, while Points, the spendable balance above,
        /// is never reset and carries over between lives.
        /// </summary>
        Hashtable Kills;
        /// <summary>
        /// MKill holds the short-window kill count used for multikill announcements; multikill
        /// increments it on each kill and a delayed continuation sets it back to 0.
        /// </summary>
        Hashtable MKill;
        /// <summary>
        /// ZHP is the walker health level bought with !health. It starts at 150 on a player's first
        /// spawn and is never reset, so every later walker spawn uses the last value bought.
        /// </summary>
        Hashtable ZHP;
        /// <summary>
        /// sa is the balance for the !sa special ability; specialAbility adds 10 at set kill
        /// counts, each activation spends 10, and OnPlayerSpawned zeroes it every life.
        /// </summary>
        Hashtable sa;
        /// <summary>
        /// fs is the balance checked by !firestorm, granted in a step of 10 at the 14-kill mark and
        /// zeroed each spawn. All six tables hold boxed ints, so every read in this class casts
        /// with (int).
        /// </summary>
        Hashtable fs;
        /// <summary>
        /// Creates the six tables empty; entries for a given XUID are added only in
        /// OnPlayerSpawned, not here.
        /// </summary>
        public mw3zombie()
		{
            this.Points = new Hashtable();
            this.Kills = new Hashtable();
            // The Synchronized wrapper serializes writes to MKill, which multikill updates from
            // the damage handler and also from a thread-pool continuation scheduled by Task.Delay.
            this.MKill = Hashtable.Synchronized(new Hashtable());
            this.ZHP = new Hashtable();
            this.sa = new Hashtable();
            this.fs = new Hashtable();
		}

        /// <summary>
        /// Rolls a random walker class and applies it. The normal class only sets the speed scale,
        /// while the juggernaut class slows the player, adds health and swaps the player model. The
        /// argument arrives as object and is cast back to ServerClient; the empty catch swallows
        /// any failure, so an exception leaves the player with whatever the roll had already
        /// applied.
        /// </summary>
        void classlol(object arg)
        {
            ServerClient Client = (ServerClient)arg;
            try
            {
                Random randomClass = new Random();
                // Random.Next(0, 2) excludes its upper bound, so it returns 0 or 1 and each class
                // is picked with roughly equal odds.
                switch (randomClass.Next(0, 2))
                {
                    case 0:
                        iPrintLnBold("^5Your random walker class is ^1Normal walker", Client);
                        // A speed scale of 1.2 makes a normal walker faster than the 1.0 baseline,
                        // while a juggernaut trades speed for health at 0.75.
                        Client.Other.SpeedScale = 1.2f;
                        break;
                    case 1:
                        iPrintLnBold("^5Your random walker class is ^2Juggernaut walker", Client);
                        Client.Other.SpeedScale = 0.75f;
                        // Health is raised from its current value rather than set. OnPlayerSpawned
                        // has already copied ZHP into health before the loadout runs, so a walker
                        // whose ZHP is 150 spawns as a juggernaut with 300, and one with ZHP 400
                        // spawns with 550.
                        Client.Other.Health = Client.Other.Health + 150;
                        Client.Other.SetPlayerModel("mp_fullbody_opforce_juggernaut");
                        break;
                }
            }
            catch { }
        }

        //SurvivalCode
        public void onInit(ServerClient Client)
        {
            // Entry point for the loadout on each spawn; it forwards to SurvivorLoadout, which
            // accepts object so it can take the client directly.
            SurvivorLoadout(Client);
        }

        /// <summary>
        /// Builds the spawn loadout for the client's team. Walkers get a pistol with every ammo
        /// field at 0, followed by the class roll. Survivors get a shotgun, a pistol secondary,
        /// ammo and 100 health. The whole body sits in a try with an empty catch, so a failed cast
        /// or host call simply stops the loadout part-way.
        /// </summary>
        public void SurvivorLoadout(object arg)
        {
            try
            {
                ServerClient Client = (ServerClient)arg;
                // The id looked up for the name "0" is written into the equipment and offhand
                // slots before the team split, so both teams get the same value there; walkers
                // also receive it in the secondary slot.
                int noWeapon = GetWeapon("0");
                Client.Other.Equipment = noWeapon;
                Client.Other.OffhandWeapon = noWeapon;
                // A player on neither AXIS nor ALLIES gets only the two slot changes above, with
                // no message and no weapons.
                if (Client.Team == Teams.AXIS)
                {
                    iPrintLnBold("^1YOURE A WALKER! EAT THOSE BRAINS.", Client);
                    int pistol = GetWeapon("iw5_usp45_mp_tactical");
                    Client.Other.PrimaryWeapon = pistol;
                    Client.Other.CurrentWeapon = pistol;
                    Client.Other.SecondaryWeapon = GetWeapon("0");
                    // Zeroing both clip and reserve for primary and secondary leaves the walker
                    // pistol unable to fire until ammo is given some other way.
                    Client.Ammo.PrimaryAmmo = 0;
                    Client.Ammo.PrimaryAmmoClip = 0;
                    Client.Ammo.SecondaryAmmo = 0;
                    Client.Ammo.SecondaryAmmoClip = 0;
                    // The class roll comes last, so the juggernaut health bonus stacks on the
                    // ZHP-based health that OnPlayerSpawned set just before this call.
                    zomclass(Client);
                }
                else if (Client.Team == Teams.ALLIES)
                {
                    iPrintLnBold("^1Try to survive! Watch out for Walkers!.", Client);
                    // Survivors spawn with the same shotgun id that the !model purchase later
                    // sells, so buying !model re-equips a weapon they already started with.
                    int shotgun = GetWeapon("iw5_1887_mp");
                    Client.Other.PrimaryWeapon = shotgun;
                    Client.Other.CurrentWeapon = shotgun;
                    Client.Other.SecondaryWeapon = GetWeapon("iw5_usp45_mp");
                    // Both weapons get 5 in the ammo field and 30 in the clip field; the !sa
                    // free-ammo roll later assigns 5 and 80 into the same fields.
                    Client.Ammo.PrimaryAmmo = 5;
                    Client.Ammo.PrimaryAmmoClip = 30;
                    Client.Ammo.SecondaryAmmo = 5;
                    Client.Ammo.SecondaryAmmoClip = 30;
                    // Survivor health is set to a flat 100 on every spawn and does not read ZHP,
                    // so walker health purchases have no effect on a player after they switch to
                    // survivors.
                    Client.Other.Health = 100;
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Forwards a walker to classlol for the random class roll; SurvivorLoadout reaches
        /// classlol only through here and only in the AXIS branch.
        /// </summary>
        void zomclass(ServerClient Client)
        {
            classlol(Client);            
        }

        /// <summary>
        /// Equips the passed client with an mp7 variant as primary and the rocket launcher as
        /// secondary, sets both ammo pools to 999 and the speed scale to 1.3. The empty catch
        /// swallows any exception from these host calls.
        /// </summary>
        void lastPlayer(ServerClient Client)
        {
            try
            {
                int WeaponM = GetWeapon("iw5_mp7_mp_xmags_reflex_rof_camo11");
                int BuyweaponEx = GetWeapon("rpg_mp");
                Client.Other.PrimaryWeapon = WeaponM;
                Client.Other.CurrentWeapon = WeaponM;
                Client.Other.SecondaryWeapon = BuyweaponEx;
                // Only the reserve ammo fields are set to 999 here; the clip fields are left as
                // they were.
                Client.Ammo.PrimaryAmmo = 999;
                Client.Ammo.SecondaryAmmo = 999;
                Client.Other.SpeedScale = 1.3f;
            }
            catch { }
        }

        /// <summary>
        /// Grants a one-off reward when the per-life kill count equals exactly 5, 10, 20 or 30. The
        /// tests are equality checks on a count that OnPlayerSpawned zeroes, so each reward fires
        /// at most once per life. Only walker attackers reach this method, through OnPlayerDamaged.
        /// </summary>
        void checkClientAward(ServerClient Client, int kills)
        {
            // The four blocks are independent ifs, but since each compares against a different
            // exact value, only one can match for a given count.
            if (kills == 5)
            {
                iPrintLnBold("^4You have earned ^1Fast Reload ^4perk! [^3Award^4]", Client);
                Client.Other.SetPerk(GetPerk("specialty_fastreload"));
            }

            if (kills == 10)
            {
                iPrintLnBold("^4You have earned ^1Cold blooded ^4perk! [^3Award^4]", Client);
                Client.Other.SetPerk(GetPerk("specialty_coldblooded"));
            }

            if (kills == 20)
            {
                iPrintLnBold("^4You have earned ^1EPIC MP7 ^4weapon! [^3Award^4]", Client);
                // The 20-kill reward overwrites the primary slot and switches to it, replacing
                // whatever the walker held; the 30-kill reward below does the same with its own
                // weapon id.
                int WeaponM = GetWeapon("iw5_mp7_mp_camo10_reflexsmg_rof");
                Client.Other.PrimaryWeapon = WeaponM;
                Client.Other.CurrentWeapon = WeaponM;
            }

            if (kills == 30)
            {
                iPrintLnBold("^4You have earned ^1WALKING AC130^4! [^3Award^4]", Client);
                int WeaponM = GetWeapon("ac130_25mm_mp");
                Client.Other.PrimaryWeapon = WeaponM;
                Client.Other.CurrentWeapon = WeaponM;
            }

        }

        /// <summary>
        /// Counts kills made in quick succession in MKill and announces a multikill once the count
        /// passes 1. The object argument is cast to ServerClient, and any exception propagates to
        /// the try block in OnPlayerDamaged.
        /// </summary>
        void multikill(object arg)
        {
            ServerClient Client = (ServerClient)arg;
            // Unboxing needs the entry that OnPlayerSpawned creates. For a player who has not
            // spawned, the indexer returns null and the cast throws, which the caller reports as a
            // DEV line.
            MKill[Client.XUID] = (int)MKill[Client.XUID] + 1;
            // Example: a first kill takes the count from 0 to 1 and prints nothing. A second kill
            // before the reset makes it 2 and prints the multikill line, with null passed in place
            // of a client.
            if ((int)MKill[Client.XUID] > 1)
                iPrintLn(Client.Name + " ^3got a ^1multikill ^3with ^5" + MKill[Client.XUID] + " ^3kills!", null);
            // Task.Delay(3000) completes after about three seconds, and its continuation writes 0
            // back on a thread-pool thread. Each kill schedules its own reset, separate from the
            // resets scheduled by earlier kills.
            System.Threading.Tasks.Task.Delay(3000).ContinueWith(delegate { MKill[Client.XUID] = 0; });
        }

        /// <summary>
        /// Re-applies the infect-mode dvars on each fast restart; this is the same set that
        /// OnMapChange applies, but without the one-time restart. It then reads the gametype back,
        /// and if the value is not infect it sets it again and issues another fast_restart.
        /// </summary>
        public override void OnFastRestart()
        {
            //Set DVARS
            SetDvar("g_gametype", "infect");
            SetDvar("scr_infect_timelimit", "0");
            SetDvar("scr_game_graceperiod", "0");
            SetDvar("scr_game_playerwaittime", "0");
            SetDvar("scr_game_matchstarttime", "0");
            SetDvar("scr_infect_numlives", "0");
            SetDvar("scr_infect_promode", "0");
            // scr_infect_timelimit is written twice in this sequence; the later value, 20, is the
            // one left in place after the handler finishes.
            SetDvar("scr_infect_timelimit", "20");
            SetDvar("scr_infect_roundlimit", "0");
            SetDvar("scr_infect_winlimit", "15");
            SetDvar("g_allowVote", "0");
            SetDvar("didyouknow", "Now playing: ^1ZOMBIEMOD^3 Walking DEAD^7 Made-by:^1TelvoVan ^7Fixes:^3ELDADEX:BrareLix");
            // The comparison uses the value GetDvar returns right after the writes above, so the
            // restart branch runs only if the host reports a gametype other than infect.
            if (GetDvar("g_gametype") != "infect")
            {
                ServerPrint("[XZombie] GAMETYPE IS NOT 'INFECT' ... CHANGING");
                SetDvar("g_Gametype", "infect");
                ServerCommand("fast_restart");
            }
        }

        /// <summary>
        /// Applies the same infect-mode dvars as OnFastRestart. On the first map change since the
        /// plugin instance was created, it also prints a loading notice and forces a fast_restart.
        /// It then runs the same gametype read-back check, which can issue a second restart in the
        /// same call.
        /// </summary>
        public override void OnMapChange()
        {
            //Set DVARS
            SetDvar("g_gametype", "infect");
            SetDvar("scr_infect_timelimit", "0");
            SetDvar("scr_game_graceperiod", "0");
            SetDvar("scr_game_playerwaittime", "0");
            SetDvar("scr_game_matchstarttime", "0");
            SetDvar("scr_infect_numlives", "0");
            SetDvar("scr_infect_promode", "0");
            SetDvar("scr_infect_timelimit", "20");
            SetDvar("scr_infect_roundlimit", "0");
            SetDvar("scr_infect_winlimit", "15");
            SetDvar("g_allowVote", "0");
            SetDvar("didyouknow", "Now playing: ^1ZOMBIEMOD^3 Walking DEAD^7 Made-by:^1TelvoVan ^7Fixes:^3ELDADEX:BrareLix");
            //Check Variable
            if (!selfloaded)
            {
                // The flag is set before the restart command is issued, so the one-time branch
                // cannot run again for this plugin instance, even though OnMapChange keeps being
                // called.
                selfloaded = true;
                ServerPrint("[Zombie] Please wait.... Loading map and applying settings!");
                ServerCommand("fast_restart");
            }
            //Verify Gamemode
            if (GetDvar("g_gametype") != "infect")
            {
                // This restart is independent of the selfloaded branch above; on a first map
                // change where the gametype also reads back wrong, both fast_restart commands are
                // issued.
                SetDvar("g_Gametype", "infect");
                ServerCommand("fast_restart");
            }
        }

        /// <summary>
        /// On connect, only the didyouknow text is pushed to the client. The per-player tables stay
        /// untouched until the player first spawns.
        /// </summary>
        public override void OnPlayerConnect(ServerClient Client)
        {
            dvars(Client);
        }

        /// <summary>
        /// Prints a banner to the server console, applies the infect-mode dvars, then sets team,
        /// scoreboard and console colour dvars, and finally calls setup to fill in any missing shop
        /// prices.
        /// </summary>
        public override void OnServerLoad()
        {
            ServerPrint("<======== Fixed  ZOMBIE GAME =============>");
            ServerPrint("< Version 1.1                             >");
            ServerPrint("< Created by TelvoVan fixes: Welravan/BrareLix >");
            ServerPrint("<=========================================>");
            SetDvar("g_gametype", "infect");
            SetDvar("scr_infect_timelimit", "0");
            SetDvar("scr_game_graceperiod", "0");
            SetDvar("scr_game_playerwaittime", "0");
            SetDvar("scr_game_matchstarttime", "0");
            SetDvar("scr_infect_numlives", "0");
            SetDvar("scr_infect_promode", "0");
            SetDvar("scr_infect_timelimit", "20");
            SetDvar("scr_infect_roundlimit", "0");
            SetDvar("scr_infect_winlimit", "15");
            // Colour dvars take their value as space-separated components in one string, as in the
            // team and scoreboard lines that follow.
            SetDvar("g_TeamColor_Allies", "0 1 0");
            SetDvar("g_TeamColor_Axis", "1 0 0");
            SetDvar("g_ScoresColor_Spectator", "0 1 1");
            SetDvar("g_ScoresColor_Free", ".76 .78 .10");
            SetDvar("g_teamColor_MyTeam", "0 0 1");
            SetDvar("g_teamColor_EnemyTeam", "1 0 0");
            SetDvar("g_teamColor_MyTeamAlt", "0 0 1");
            SetDvar("g_teamColor_EnemyTeamAlt", "1 0 0");
            SetDvar("g_teamColor_Squad", ".315 0.35 1");
            // Raises the per-player explosive limit to 999 for the session, alongside the
            // claymore, RPG and xm25 purchases in OnSay.
            SetDvar("scr_maxPerPlayerExplosives", "999");
            SetDvar("con_typewriterColorBase", "1 0 0");
            SetDvar("con_typewriterColorGlowUpdated", "1 0 0");
            SetDvar("con_typewriterColorGlowCompleted", "1 0 0");
            SetDvar("con_typewriterColorGlowFailed", "1 0 0");
            // setup only writes price keys whose value reads back empty, so running it on every
            // server load leaves prices that were already configured as they are.
            setup();
        }

        /// <summary>
        /// Sends one client dvar assignment as a single string, made of the dvar name and a quoted
        /// value, addressed by the client's slot number.
        /// </summary>
        void dvars(ServerClient Client)
        {
            SetClientDvar(Client.ClientNum, "didyouknow \"Now playing: ^1ZOMBIEMOD^3 Walking DEAD^7 Made-by:^1TelvoVan ^7Fixes:^3ELDADEX:BrareLix\"");
        }

        /// <summary>
        /// Called on every spawn. It sets the objective text for that client only. The brightness
        /// and blur values go through SetDvar rather than the per-client call, so each spawn
        /// rewrites the same two values again.
        /// </summary>
        void gameSet(ServerClient Client)
        {
            SetClientDvar(Client.ClientNum, "cg_objectiveText \"Now playing: ^1ZOMBIEMOD^3 Walking DEAD^7 Made-by:^1TelvoVan ^7Fixes:^3ELDADEX:BrareLix\"");
            SetDvar("r_brightness", "-0.15");
            SetDvar("r_blur", "0.2");
            mw3zombie thisInstance = new mw3zombie();
        }

        /// <summary>
        /// Prepares per-player state and the loadout on every spawn. The six null checks create any
        /// missing entry the first time an XUID spawns; the null test keeps Hashtable.Add from
        /// throwing on a key that already exists. Points and ZHP are only initialised here, so they
        /// persist between lives, while the four counters below are zeroed every time.
        /// </summary>
        public override void OnPlayerSpawned(ServerClient Client)
        {
            // A Hashtable indexer returns null for a missing key instead of throwing, which is
            // what makes these existence checks work.
            if (Points[Client.XUID] == null)
            {
                Points.Add(Client.XUID, 0);
            }

            if (Kills[Client.XUID] == null)
            {
                Kills.Add(Client.XUID, 0);
            }

            if (MKill[Client.XUID] == null)
            {
                MKill.Add(Client.XUID, 0);
            }

            if (ZHP[Client.XUID] == null)
            {
                // Walker health starts at 150 and grows in steps of 50 through the !health
                // purchase, up to the cap enforced in OnSay.
                ZHP.Add(Client.XUID, 150);
            }

            if (sa[Client.XUID] == null)
            {
                sa.Add(Client.XUID, 0);
            }

            if (fs[Client.XUID] == null)
            {
                fs.Add(Client.XUID, 0);
            }

            // Zeroing these four every life is what lets the exact-count checks in
            // checkClientAward, unrealTournament and multikill start over after each death.
            Kills[Client.XUID] = 0;
            MKill[Client.XUID] = 0;
            sa[Client.XUID] = 0;
            fs[Client.XUID] = 0;
            if (Client.Team == Teams.AXIS)
            {
                // Walkers receive their stored health before the loadout runs; the juggernaut roll
                // in classlol then adds 150 on top of this value.
                Client.Other.Health = (int)ZHP[Client.XUID];
            }

            // The loadout and objective text come first and ClearPerks runs after them. Each life
            // therefore starts with no perks, and anything bought through the shop has to be
            // bought again after a death, even though the Points balance carries over.
            onInit(Client);
            gameSet(Client);
            Client.Other.ClearPerks();
			PlaySoundOnPlayer(Client, "freefall_death");
        }

        /// <summary>
        /// Thin wrapper that hands the attacker to multikill; multikill's object parameter accepts
        /// the ServerClient as it is.
        /// </summary>
        void domk(ServerClient Client)
        {
            multikill(Client);
        }

        /// <summary>
        /// Treats a hit as a kill when its damage is at least the victim's current health, the two
        /// players are on different teams and they do not share an XUID. The damage is returned
        /// unchanged in every case, so this handler scores hits but never changes them.
        /// </summary>
        public override int OnPlayerDamaged(ServerClient Attacker, ServerClient Victim, string Weapon, int Damage)
        {
            // Example: a survivor at 100 health hit for 100 counts as a kill, while a hit for 99
            // does not. A walker at 300 health needs a single hit of 300 or more, because damage
            // from earlier hits is not added up here.
            if (Damage >= Victim.Other.Health && Attacker.Team != Victim.Team && Victim.XUID != Attacker.XUID)
            {
                try
                {
                    // Every counted kill pays the attacker 100 points and adds one to the per-life
                    // Kills count; an attacker holding 250 points sees 350 in the bold message.
                    Points[Attacker.XUID] = (int)Points[Attacker.XUID] + 100;
                    Kills[Attacker.XUID] = (int)Kills[Attacker.XUID] + 1;
                    iPrintLnBold("^5You've got ^1" + Points[Attacker.XUID] + "^5 points!", Attacker);
                    // multikill and specialAbility run for attackers on either team, while the
                    // streak messages and kill-count rewards below apply only to walker attackers.
                    domk(Attacker);
                    // specialAbility reads the host's Stats.Kills rather than the Kills table
                    // updated two lines above, so its thresholds follow a different counter from
                    // the awards below.
                    specialAbility(Attacker);
                    // unrealTournament runs before checkClientAward; both read the Kills value
                    // already incremented for this kill, so the tenth kill yields the 10-kill
                    // reward on this same hit.
                    if (Attacker.Team == Teams.AXIS)
                    {
                        unrealTournament(Attacker);
                        checkClientAward(Attacker, (int)Kills[Attacker.XUID]);
                    }

                    // When the victim is a survivor, they also gain 15 points for being killed,
                    // and this still adds to their balance for the next life.
                    if (Victim.Team == Teams.ALLIES)
                    {
                        iPrintLnBold("^2+15 points", Victim);
                        Points[Victim.XUID] = (int)Points[Victim.XUID] + 15;
                    }

                }
                catch (Exception e)
                {
                    // Any exception in the scoring steps, such as unboxing a missing entry for a
                    // player who never spawned, is shown to the attacker as a DEV-prefixed line
                    // with the exception message. The damage is still returned afterwards.
                    iPrintLn("[^1DEV^7]: " + e.Message, Attacker);
                }
            }
            return Damage;
        }

        /// <summary>
        /// Writes a default price into the MW3SHOP config section for every shop key whose current
        /// value reads back empty, and leaves any price already configured as it is. Each line is
        /// an independent read followed by a conditional write, so adding a shop item means adding
        /// one more line with its key and default price.
        /// </summary>
        void setup()
        {
            // The key names must match those OnSay reads for each purchase; for example, !barret
            // is priced from barrettCost and !l86 from sa80Cost.
            if (GetServerCFG("MW3SHOP", "barrettCost", "") == "") { SetServerCFG("MW3SHOP", "barrettCost", "900"); }
            if (GetServerCFG("MW3SHOP", "ammoCost", "") == "") { SetServerCFG("MW3SHOP", "ammoCost", "100"); }
            if (GetServerCFG("MW3SHOP", "scarCost", "") == "") { SetServerCFG("MW3SHOP", "scarCost", "550"); }
            if (GetServerCFG("MW3SHOP", "mk14Cost", "") == "") { SetServerCFG("MW3SHOP", "mk14Cost", "650"); }
            if (GetServerCFG("MW3SHOP", "acrCost", "") == "") { SetServerCFG("MW3SHOP", "acrCost", "650"); }
            if (GetServerCFG("MW3SHOP", "fadCost", "") == "") { SetServerCFG("MW3SHOP", "fadCost", "700"); }
            if (GetServerCFG("MW3SHOP", "m16Cost", "") == "") { SetServerCFG("MW3SHOP", "m16Cost", "500"); }
            if (GetServerCFG("MW3SHOP", "ak47Cost", "") == "") { SetServerCFG("MW3SHOP", "ak47Cost", "760"); }
            if (GetServerCFG("MW3SHOP", "m4Cost", "") == "") { SetServerCFG("MW3SHOP", "m4Cost", "800"); }
            if (GetServerCFG("MW3SHOP", "mg36Cost", "") == "") { SetServerCFG("MW3SHOP", "mg36Cost", "850"); }
            if (GetServerCFG("MW3SHOP", "sa80Cost", "") == "") { SetServerCFG("MW3SHOP", "sa80Cost", "700"); }
            if (GetServerCFG("MW3SHOP", "cm901Cost", "") == "") { SetServerCFG("MW3SHOP", "cm901Cost", "650"); }
            if (GetServerCFG("MW3SHOP", "g36Cost", "") == "") { SetServerCFG("MW3SHOP", "g36Cost", "700"); }
            if (GetServerCFG("MW3SHOP", "rsassCost", "") == "") { SetServerCFG("MW3SHOP", "rsassCost", "750"); }
            if (GetServerCFG("MW3SHOP", "rpgCost", "") == "") { SetServerCFG("MW3SHOP", "rpgCost", "1010"); }
            if (GetServerCFG("MW3SHOP", "xm25Cost", "") == "") { SetServerCFG("MW3SHOP", "xm25Cost", "910"); }
            if (GetServerCFG("MW3SHOP", "spasCost", "") == "") { SetServerCFG("MW3SHOP", "spasCost", "510"); }
            if (GetServerCFG("MW3SHOP", "usasCost", "") == "") { SetServerCFG("MW3SHOP", "usasCost", "550"); }
            if (GetServerCFG("MW3SHOP", "aa12Cost", "") == "") { SetServerCFG("MW3SHOP", "aa12Cost", "650"); }
            if (GetServerCFG("MW3SHOP", "strikerCost", "") == "") { SetServerCFG("MW3SHOP", "strikerCost", "580"); }
            if (GetServerCFG("MW3SHOP", "modelCost", "") == "") { SetServerCFG("MW3SHOP", "modelCost", "700"); }
            if (GetServerCFG("MW3SHOP", "as50Cost", "") == "") { SetServerCFG("MW3SHOP", "as50Cost", "850"); }
            if (GetServerCFG("MW3SHOP", "l96a1Cost", "") == "") { SetServerCFG("MW3SHOP", "l96a1Cost", "950"); }
            if (GetServerCFG("MW3SHOP", "msrCost", "") == "") { SetServerCFG("MW3SHOP", "msrCost", "1100"); }
            if (GetServerCFG("MW3SHOP", "dragCost", "") == "") { SetServerCFG("MW3SHOP", "dragCost", "700"); }
            if (GetServerCFG("MW3SHOP", "pechCost", "") == "") { SetServerCFG("MW3SHOP", "pechCost", "900"); }
            if (GetServerCFG("MW3SHOP", "mk46Cost", "") == "") { SetServerCFG("MW3SHOP", "mk46Cost", "850"); }
            if (GetServerCFG("MW3SHOP", "m60Cost", "") == "") { SetServerCFG("MW3SHOP", "m60Cost", "990"); }
            if (GetServerCFG("MW3SHOP", "ump45Cost", "") == "") { SetServerCFG("MW3SHOP", "ump45Cost", "300"); }
            if (GetServerCFG("MW3SHOP", "pp90m1Cost", "") == "") { SetServerCFG("MW3SHOP", "pp90m1Cost", "450"); }
            if (GetServerCFG("MW3SHOP", "p90Cost", "") == "") { SetServerCFG("MW3SHOP", "p90Cost", "500"); }
            if (GetServerCFG("MW3SHOP", "m9Cost", "") == "") { SetServerCFG("MW3SHOP", "m9Cost", "400"); }
            if (GetServerCFG("MW3SHOP", "mp7Cost", "") == "") { SetServerCFG("MW3SHOP", "mp7Cost", "650"); }
            if (GetServerCFG("MW3SHOP", "mp5Cost", "") == "") { SetServerCFG("MW3SHOP", "mp5Cost", "500"); }
            // Keys ending in _ZCost are walker prices for perks that survivors buy under the
            // matching key without the Z; OnSay picks between the two by the buyer's team.
            if (GetServerCFG("MW3SHOP", "Stalker_ZCost", "") == "") { SetServerCFG("MW3SHOP", "Stalker_ZCost", "200"); }
            if (GetServerCFG("MW3SHOP", "CB_ZCost", "") == "") { SetServerCFG("MW3SHOP", "CB_ZCost", "250"); }
            if (GetServerCFG("MW3SHOP", "StalkerCost", "") == "") { SetServerCFG("MW3SHOP", "StalkerCost", "300"); }
            if (GetServerCFG("MW3SHOP", "BACost", "") == "") { SetServerCFG("MW3SHOP", "BACost", "400"); }
            if (GetServerCFG("MW3SHOP", "CBCost", "") == "") { SetServerCFG("MW3SHOP", "CBCost", "500"); }
            if (GetServerCFG("MW3SHOP", "BECost", "") == "") { SetServerCFG("MW3SHOP", "BECost", "300"); }
            if (GetServerCFG("MW3SHOP", "ScavengerCost", "") == "") { SetServerCFG("MW3SHOP", "ScavengerCost", "300"); }
            if (GetServerCFG("MW3SHOP", "FRCost", "") == "") { SetServerCFG("MW3SHOP", "FRCost", "500"); }
            if (GetServerCFG("MW3SHOP", "FMCost", "") == "") { SetServerCFG("MW3SHOP", "FMCost", "450"); }
            if (GetServerCFG("MW3SHOP", "TKCost", "") == "") { SetServerCFG("MW3SHOP", "TKCost", "200"); }
            if (GetServerCFG("MW3SHOP", "EmpGrenadeCost", "") == "") { SetServerCFG("MW3SHOP", "EmpGrenadeCost", "200"); }
            if (GetServerCFG("MW3SHOP", "ZHPCost", "") == "") { SetServerCFG("MW3SHOP", "ZHPCost", "120"); }
            if (GetServerCFG("MW3SHOP", "claymoreCost", "") == "") { SetServerCFG("MW3SHOP", "claymoreCost", "420"); }
        }

        /// <summary>
        /// Grants ability charges based on the host's running Stats.Kills value rather than the
        /// per-life Kills table. Exactly 5, 10 and 15 kills each add 10 to sa, and exactly 14 adds
        /// 10 to fs. Since sa and fs are zeroed on every spawn, charges that are not spent before
        /// death are lost.
        /// </summary>
        void specialAbility(ServerClient Client)
        {
            if (Client.Stats.Kills == 5)
            {
                iPrintLnBold("^3Special Ability ^5ready to use! ^1Type ^4!sa^1 to activate!", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED SPECIAL ABILITY",null);
                // Each grant adds 10, and !sa requires at least 2 and spends 10 per use. One grant
                // therefore pays for exactly one activation: a balance of 10 passes the check and
                // drops to 0, after which the next use is refused.
                sa[Client.XUID] = (int)sa[Client.XUID] + 10;
            }
            if (Client.Stats.Kills == 10)
            {
                iPrintLnBold("^3Special Ability ^5ready to use! ^1Type ^4!sa^1 to activate!", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED SPECIAL ABILITY",null);
                sa[Client.XUID] = (int)sa[Client.XUID] + 10;
            }
            // The 14-kill grant goes to fs, the balance that !firestorm checks, and not to sa, so
            // it adds no !sa activation.
            if (Client.Stats.Kills == 14)
            {
                iPrintLnBold("^3You've earned ^2FIRESTORM. ^3Type ^1!firestorm ^3to call ^2FIRESTORM.", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED ^1FIRESTORM",null);
                fs[Client.XUID] = (int)fs[Client.XUID] + 10;
            }

            if (Client.Stats.Kills == 15)
            {
                iPrintLnBold("^3Special Ability ^5ready to use! ^1Type ^4!sa^1 to activate!", Client);
                iPrintLn(Client.Name + " ^2HAVE EARNED SPECIAL ABILITY",null);
                sa[Client.XUID] = (int)sa[Client.XUID] + 10;
            }
        }

        /// <summary>
        /// Announces streak milestones from the per-life Kills count, which OnPlayerDamaged has
        /// already incremented for this kill. Each milestone prints the same text once as a normal
        /// line and once as a bold line, with null passed in place of a client.
        /// </summary>
        void unrealTournament(ServerClient client)
        {
            // The first two tests form an if/else-if pair and the rest are separate ifs. Because
            // every test compares against a different exact value, at most one milestone prints
            // per kill either way.
            if ((int)Kills[client.XUID] == 2)
            {
                iPrintLn(client.Name + " ^3is on ^1KILLING SPREE", null);
                iPrintLnBold(client.Name + " ^3is on ^1KILLING SPREE", null);
            }
            else if ((int)Kills[client.XUID] == 4)
            {
                iPrintLn(client.Name + " ^3is on ^1RAMPAGE SPREE!", null);
                iPrintLnBold(client.Name + " ^3is on ^1RAMPAGE SPREE!", null);
            }
            if ((int)Kills[client.XUID] == 8)
            {
                iPrintLn(client.Name + " ^3is on DOMINATING SPREE!", null);
                iPrintLnBold(client.Name + " ^3is on DOMINATING SPREE!", null);
            }
            if ((int)Kills[client.XUID] == 12)
            {
                iPrintLn(client.Name + " ^3is on ^1UNSTOPPABLE Spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1UNSTOPPABLE Spree!", null);
            }
            if ((int)Kills[client.XUID] == 14)
            {
                iPrintLn(client.Name + " ^3is on ^1MONSTER SPREE!", null);
                iPrintLnBold(client.Name + " ^3is on ^1MONSTER SPREE!", null);
            }
            if ((int)Kills[client.XUID] == 18)
            {
                iPrintLn(client.Name + " ^3is on ^1MEGA Spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1MEGA Spree!", null);
            }
            if ((int)Kills[client.XUID] == 24)
            {
                iPrintLn(client.Name + " ^3is a WICKED sick!", null);
                iPrintLnBold(client.Name + " ^3is a WICKED sick!", null);
            }
            if ((int)Kills[client.XUID] == 25)
            {
                iPrintLn(client.Name + " ^3is on ^1GOD LIKE!", null);
                iPrintLnBold(client.Name + " ^3is on ^1GOD LIKE!", null);
            }
            if ((int)Kills[client.XUID] == 30)
            {
                iPrintLn(client.Name + " ^3is on ^1HOLY SHIT spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1HOLY SHIT spree!", null);
            }            
            if ((int)Kills[client.XUID] == 35)
			{
                iPrintLn(client.Name + " ^3is on ^1Walker Master Killer Spree!", null);
                iPrintLnBold(client.Name + " ^3is on ^1Walker Master Killer Spree!", null);
			}
        }

        /// <summary>
        /// Handles every chat line: information commands first, then the two special-ability
        /// commands and the menu listings, and last the purchases gated by team. Most commands
        /// return CHAT_NONE directly. !myhealth, !tut, !mypoints, !credits and the survivor !health
        /// notice do not return; they fall through the remaining checks to the final return.
        /// </summary>
        public override ChatType OnSay(string Message, ServerClient Client)
        {
            try
            {
                // This unbox runs before any command is matched. A sender with no Points entry,
                // who has not spawned yet, therefore throws on every chat line, and the catch at
                // the bottom prints the message to them. CPoints is a snapshot of the balance at
                // the start of this call.
                int CPoints = (int)Points[Client.XUID];
                //Default say
                if (Message == "!z_info")
                {
                    iPrintLnBold("^2Survive the Walking DEAD! Collect points to upgrade yourself!", Client);
                    return ChatType.CHAT_NONE;
                }
                // Prints the stored walker health from ZHP followed by the live health value;
                // survivors also have a ZHP entry, so it prints for either team.
                if (Message == "!myhealth")
                {
                    iPrintLnBold(ZHP[Client.XUID] + " " + Client.Other.Health, Client);
                }
                // !firestorm checks three things in order: the host kill stat is at least 13, the
                // sender is a survivor, and the fs balance is at least 2. A survivor who passes
                // all three only receives a notice, and fs is not spent.
                if (Message == "!firestorm")
                {
                    if (Client.Stats.Kills >= 13)
                    {
                        // A player on neither team passes the first test but gets no message at
                        // all; the command is still hidden by the return below.
                        if (Client.Team != Teams.ALLIES)
                        {
                            if (Client.Team == Teams.AXIS)
                            {
                                iPrintLnBold("^1Not allowed for Walkers", Client);
                            }
                        }
                        else if ((int)fs[Client.XUID] < 2)
                        {
                            iPrintLnBold("^1You can't use it now. You don't have enough special points!", Client);
                        }
                        else
                        {
                            iPrintLnBold("^1This effect was removed by BrareLix/Welravan :(", Client);
                        }
                    }
                    else
                    {
                        iPrintLnBold("^1You can't activate special ability. You need to earn specific kills.", Client);
                    }
                    // Returning here ends processing for !firestorm whichever branch ran, so the
                    // text is never shown in chat.
                    return ChatType.CHAT_NONE;

                }
                //Specialability
                if (Message == "!sa")
                {
                    // !sa uses the same shape of gate as !firestorm: host kill stat at least 5,
                    // survivor team, and an sa balance of at least 2.
                    if (Client.Stats.Kills >= 5)
                    {
                        if (Client.Team != Teams.ALLIES)
                        {
                            if (Client.Team == Teams.AXIS)
                            {
                                iPrintLnBold("^1Not allowed for Walkers", Client);
                            }
                        }
                        else if ((int)sa[Client.XUID] < 2)
                        {
                            iPrintLnBold("^1You can't use it now. You don't have enough special points!", Client);
                        }
                        else
                        {
                            // The charge is spent before the roll, so an activation that lands on
                            // the no-effect case still costs 10.
                            sa[Client.XUID] = (int)sa[Client.XUID] - 10;
                            Random randomAbility = new Random();
                            // Next(1, 5) returns 1 through 4, so each of the four cases has an
                            // equal chance and no value falls outside the switch.
                            switch (randomAbility.Next(1, 5))
                            {
                                case 1:
                                    iPrintLnBold("^1Your random ^3special ability ^1is: Free ammo!", Client);
                                    // The ammo fields are assigned rather than added to, so a
                                    // player holding more than these amounts ends up with exactly
                                    // these amounts.
                                    Client.Ammo.PrimaryAmmo = 5;
                                    Client.Ammo.PrimaryAmmoClip = 80;
                                    Client.Ammo.SecondaryAmmo = 5;
                                    Client.Ammo.SecondaryAmmoClip = 80;
                                    break;
                                case 2:
                                    iPrintLnBold("^1Your random ^3special ability ^1is: Nothing! :trolface:", Client);
                                    break;
                                case 3:
                                    iPrintLnBold("^1Your random ^3special ability ^1is: 2x Health!", Client);
                                    // Health is set to 200 outright rather than doubled, so a
                                    // survivor at 60 and one at 100 both end at 200.
                                    Client.Other.Health = 200;
                                    break;
                                case 4:
                                    iPrintLnBold("^1Your random ^3special ability ^1is: +200 points!", Client);
                                    // Adds 200 to the stored balance; the CPoints snapshot from
                                    // the top is not updated, and this branch returns before
                                    // anything reads it again.
                                    Points[Client.XUID] = (int)Points[Client.XUID] + 200;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        iPrintLnBold("^1You can't activate special ability. You need to earn specific kills.", Client);
                    }
                    return ChatType.CHAT_NONE;

                }
                // !tut, !mypoints and !credits print without returning; the message then passes
                // the remaining comparisons, none of which match, and reaches the final return,
                // which hides it because it starts with "!".
                if (Message == "!tut")
                {
                    iPrintLnBold("^2This is the shop for ^1Walking-DEAD MOD^2. ^3Type ^1!shop^3 to show it.", Client);
                }
                //Points
                if (Message == "!mypoints")
                {
                    // Shows the CPoints snapshot read at the start of this call; no earlier step
                    // in the method changes the balance for this message.
                    iPrintLnBold("^2YOUR POINTS: " + CPoints, Client);
                }
                if (Message == "!credits")
                {
                    iPrintLnBold("^2Created by TelvoVan. ^7Fixed by BrareLix(ELDADEX) ^3Visit ^1itsmods.com", Client);
                }

                //Points
                if (Message == "!dp" && GetServerCFG("mw3shop", "DevXUID", "") == Client.XUID)
                {
                    // !dp matches only when the DevXUID value in the mw3shop config equals the
                    // sender's XUID. It adds 100 points and shows the new total, and its own try
                    // block reports any exception to the sender.
                    try
                    {
                        Points[Client.XUID] = (int)Points[Client.XUID] + 100;
                        iPrintLnBold("^5Currently you have ^1" + Points[Client.XUID] + "^5 points", Client);
                    }
                    catch (Exception e)
                    {
                        iPrintLn("[^1DEV^7]: " + e.Message, Client);
                    }
                    return ChatType.CHAT_NONE;
                }
                // !shop shows walkers their price list and sends survivors a short menu that
                // points to !weapons and !perks. A player on neither team gets no output, but the
                // command is still hidden.
                if (Message == "!shop")
                {
                    if (Client.Team != Teams.ALLIES)
                    {
                        if (Client.Team == Teams.AXIS)
                        {
                            // Prices are read from the config every time the menu string is built
                            // rather than cached, so the listed figures follow whatever is
                            // currently stored.
                            iPrintLnBold("^3!empgrenade ^2[" + GetServerCFG("mw3shop", "EmpGrenadeCost", "") + "]^7|^3!throwing_knife ^2[" + GetServerCFG("mw3shop", "TKCost", "") + "]^7|^3!health ^2[" + GetServerCFG("mw3shop", "zHPCost", "") + "]", Client);
                        }
                    }
                    else
                    {
                        TellClient(Client.ClientNum, "^1!weapons^7 - ^3shows weapon list\n^1!perks^7 - ^3shows perk list", true);
                    }
                    return ChatType.CHAT_NONE;
                }
                // !weapons lists the category commands for survivors only; walkers are told they
                // can't use it, and the text is hidden in every case.
                if (Message == "!weapons")
                {
                    if (Client.Team != Teams.ALLIES)
                    {
                        if (Client.Team == Teams.AXIS)
                        {
                            iPrintLnBold("^1You can't use it", Client);
                        }
                    }
                    else
                    {
                        iPrintLnBold("!smg^7-^2SMGs^7|^3!lmg^7-^2LMGs^7|^3!assault^7-^2Assaults^7|^3!snipe^7-^2Snipers^7|^3!shotguns^7-^2Shotguns^7|^3!expl^7-^2Explosives", Client);
                    }
                    return ChatType.CHAT_NONE;
                }
                // !perks lists walker perk prices from the _ZCost keys and survivor perk prices
                // from the plain keys, matching the keys each team's purchase branch reads.
                if (Message == "!perks")
                {
                    if (Client.Team != Teams.ALLIES)
                    {
                        if (Client.Team == Teams.AXIS)
                        {
                            iPrintLnBold("^1For infected:^7|^3!coldblood ^2[" + GetServerCFG("mw3shop", "CB_ZCost", "") + "]^7|^3!stalker ^2[" + GetServerCFG("mw3shop", "Stalker_ZCost", "") + "]^3", Client);
                        }
                    }
                    else
                    {
                        iPrintLnBold("!fastermelee^2[" + GetServerCFG("mw3shop", "FMCost", "") + "]^7|^3!fastreload^2[" + GetServerCFG("mw3shop", "FRCost", "") + "]^7|^3!scavenger^2[" + GetServerCFG("mw3shop", "ScavengerCost", "") + "]^7|^3!blindeye^2[" + GetServerCFG("mw3shop", "BECost", "") + "]^7|^3!coldblood^2[" + GetServerCFG("mw3shop", "CBCost", "") + "]^7|^3!bulletaccuracy^2[" + GetServerCFG("mw3shop", "BACost", "") + "]^7|^3!stalker^2[" + GetServerCFG("mw3shop", "StalkerCost", "") + "]", Client);
                    }
                    return ChatType.CHAT_NONE;
                }
                // The category menus print their price lists for every team, but the purchase
                // handlers further down act only for survivors.
                if (Message == "!smg")
                {
                    iPrintLnBold("^3!mp5^2[" + GetServerCFG("mw3shop", "mp5Cost", "") + "]^7|^3!mp7^2[" + GetServerCFG("mw3shop", "mp7Cost", "") + "]^7|^3!pm9^2[" + GetServerCFG("mw3shop", "m9Cost", "") + "]^7|^3P90^2[" + GetServerCFG("mw3shop", "p90Cost", "") + "]^7|^3!pp90^2[" + GetServerCFG("mw3shop", "pp90m1Cost", "") + "]^7|^3!ump45^2[" + GetServerCFG("mw3shop", "ump45Cost", "") + "]", Client);
                    return ChatType.CHAT_NONE;
                }
                if (Message == "!lmg")
                {
                    // The !l86 entry is priced from sa80Cost, the same key its purchase handler
                    // reads.
                    iPrintLnBold("^3!m60^2[" + GetServerCFG("mw3shop", "m60Cost", "") + "]^7|^3!mk46^2[" + GetServerCFG("mw3shop", "mk46Cost", "") + "]^7|^3!pech^2[" + GetServerCFG("mw3shop", "pechCost", "") + "]^7|^3!l86^2[" + GetServerCFG("mw3shop", "sa80Cost", "") + "]^7|^3!mg36^2[" + GetServerCFG("mw3shop", "mg36Cost", "") + "]", Client);
                    return ChatType.CHAT_NONE;
                }
                if (Message == "!assault")
                {
                    iPrintLnBold("^3!m4^2[" + GetServerCFG("mw3shop", "m4Cost", "") + "]^7|^3!ak47^2[" + GetServerCFG("mw3shop", "ak47Cost", "") + "]^7|^3!m16^2[" + GetServerCFG("mw3shop", "m16Cost", "") + "]^7|^3!fad^2[" + GetServerCFG("mw3shop", "fadCost", "") + "]^7|^3!acr^2[" + GetServerCFG("mw3shop", "acrCost", "") + "]^7|^3!mk14^2[" + GetServerCFG("mw3shop", "mk14Cost", "") + "]^7|^3!scar^2[" + GetServerCFG("mw3shop", "scarCost", "") + "]^7|^3!g36^2[" + GetServerCFG("mw3shop", "g36Cost", "") + "]^7|^3!cm901^2[" + GetServerCFG("mw3shop", "cm901Cost", "") + "]", Client);
                    return ChatType.CHAT_NONE;
                }
                if (Message == "!snipe")
                {
                    iPrintLnBold("^3!barret^2[" + GetServerCFG("mw3shop", "barrettCost", "") + "]^7|^3!rsass^2[" + GetServerCFG("mw3shop", "rsassCost", "") + "]^7|^3!dragunov^2[" + GetServerCFG("mw3shop", "dragCost", "") + "]^7|^3!msr^2[" + GetServerCFG("mw3shop", "msrCost", "") + "]^7|^3!l96a1^2[" + GetServerCFG("mw3shop", "l96a1Cost", "") + "]^7|^3!as50^2[" + GetServerCFG("mw3shop", "as50Cost", "") + "]", Client);
                    return ChatType.CHAT_NONE;
                }
                if (Message == "!shotguns")
                {
                    iPrintLnBold("^3!model^2[" + GetServerCFG("mw3shop", "modelCost", "") + "]^7|^3!striker^2[" + GetServerCFG("mw3shop", "strikerCost", "") + "]^7|^3!aa12^2[" + GetServerCFG("mw3shop", "aa12Cost", "") + "]^7|^3!usas12^2[" + GetServerCFG("mw3shop", "usasCost", "") + "]^7|^3!spas12^2[" + GetServerCFG("mw3shop", "spasCost", "") + "]", Client);
                    return ChatType.CHAT_NONE;
                }
                if (Message == "!expl")
                {
                    iPrintLnBold("^3!rpg^2[" + GetServerCFG("mw3shop", "rpgCost", "") + "]^7|^3!xm25^2[" + GetServerCFG("mw3shop", "xm25Cost", "") + "]^7|^3!claymore^2[" + GetServerCFG("mw3shop", "claymoreCost", "") + "]", Client);
                    return ChatType.CHAT_NONE;
                }
                //Cost
                if (Client.Team == Teams.ALLIES)
                {
                    // !ammo reads its price from ammoCost and requires the survivor to hold at
                    // least that many points. It plays the crate sound at the player's position,
                    // sets the primary clip field to 180 rather than adding to it, and then
                    // deducts the price.
                    if (Message == "!ammo")
                    {
                        // Convert.ToInt32 throws FormatException on a price that is not numeric.
                        // The outer catch then shows that message to the buyer, and because the
                        // throw comes before the deduction, no points are taken.
                        int ac = Convert.ToInt32(GetServerCFG("mw3shop", "ammoCost", ""));
                        if ((int)Points[Client.XUID] >= ac)
                        {
                            PlaySoundAtOrigin(new Vector(Client.OriginX, Client.OriginY, Client.OriginZ), "ammo_crate_use");
                            iPrintLnBold("^2180 Ammo bullets bought!", Client);
                            Client.Ammo.PrimaryAmmoClip = 180;
                            Points[Client.XUID] = (int)Points[Client.XUID] - ac;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!mp5")
                    {
                        // Every weapon purchase follows the same steps: parse the price from the
                        // config, require Points >= price, put the weapon in the primary slot and
                        // switch to it, then subtract the price. The check is inclusive, so a
                        // buyer with exactly 500 points can buy an item priced 500 and is left
                        // with 0.
                        int mp5c = Convert.ToInt32(GetServerCFG("mw3shop", "mp5Cost", ""));
                        if ((int)Points[Client.XUID] >= mp5c)
                        {
                            int mp5 = GetWeapon("iw5_mp5_mp");
                            Client.Other.PrimaryWeapon = mp5;
                            Client.Other.CurrentWeapon = mp5;
                            // The price is deducted only after the weapon assignment; if a host
                            // call throws first, the catch leaves the balance unchanged.
                            Points[Client.XUID] = (int)Points[Client.XUID] - mp5c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!mp7")
                    {
                        int mp7c = Convert.ToInt32(GetServerCFG("mw3shop", "mp7Cost", ""));
                        if ((int)Points[Client.XUID] >= mp7c)
                        {
                            int mp7 = GetWeapon("iw5_mp7_mp");
                            // As with every weapon bought here, the new weapon replaces the
                            // current primary outright; the previous primary is not kept anywhere.
                            Client.Other.PrimaryWeapon = mp7;
                            Client.Other.CurrentWeapon = mp7;
                            Points[Client.XUID] = (int)Points[Client.XUID] - mp7c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!pm9")
                    {
                        int m9c = Convert.ToInt32(GetServerCFG("mw3shop", "m9Cost", ""));
                        if ((int)Points[Client.XUID] >= m9c)
                        {
                            int m9 = GetWeapon("iw5_m9_mp");
                            Client.Other.PrimaryWeapon = m9;
                            Client.Other.CurrentWeapon = m9;
                            Points[Client.XUID] = (int)Points[Client.XUID] - m9c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!p90")
                    {
                        int p90c = Convert.ToInt32(GetServerCFG("mw3shop", "p90Cost", ""));
                        if ((int)Points[Client.XUID] >= p90c)
                        {
                            int p90 = GetWeapon("iw5_p90_mp");
                            Client.Other.PrimaryWeapon = p90;
                            Client.Other.CurrentWeapon = p90;
                            Points[Client.XUID] = (int)Points[Client.XUID] - p90c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!pp90")
                    {
                        int pp90c = Convert.ToInt32(GetServerCFG("mw3shop", "pp90m1Cost", ""));
                        if ((int)Points[Client.XUID] >= pp90c)
                        {
                            int pp90m = GetWeapon("iw5_pp90m1_mp");
                            Client.Other.PrimaryWeapon = pp90m;
                            Client.Other.CurrentWeapon = pp90m;
                            Points[Client.XUID] = (int)Points[Client.XUID] - pp90c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!ump45")
                    {
                        int ump45c = Convert.ToInt32(GetServerCFG("mw3shop", "ump45Cost", ""));
                        if ((int)Points[Client.XUID] >= ump45c)
                        {
                            int ump45 = GetWeapon("iw5_ump45_mp");
                            Client.Other.PrimaryWeapon = ump45;
                            Client.Other.CurrentWeapon = ump45;
                            Points[Client.XUID] = (int)Points[Client.XUID] - ump45c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!m60")
                    {
                        int m60c = Convert.ToInt32(GetServerCFG("mw3shop", "m60Cost", ""));
                        if ((int)Points[Client.XUID] >= m60c)
                        {
                            int m60 = GetWeapon("iw5_m60_mp");
                            Client.Other.PrimaryWeapon = m60;
                            Client.Other.CurrentWeapon = m60;
                            Points[Client.XUID] = (int)Points[Client.XUID] - m60c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!mk46")
                    {
                        int mk46c = Convert.ToInt32(GetServerCFG("mw3shop", "mk46Cost", ""));
                        if ((int)Points[Client.XUID] >= mk46c)
                        {
                            int mk46 = GetWeapon("iw5_mk46_mp");
                            Client.Other.PrimaryWeapon = mk46;
                            Client.Other.CurrentWeapon = mk46;
                            Points[Client.XUID] = (int)Points[Client.XUID] - mk46c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!pech")
                    {
                        int pechc = Convert.ToInt32(GetServerCFG("mw3shop", "pechCost", ""));
                        if ((int)Points[Client.XUID] >= pechc)
                        {
                            int pech = GetWeapon("iw5_pecheneg_mp");
                            Client.Other.PrimaryWeapon = pech;
                            Client.Other.CurrentWeapon = pech;
                            Points[Client.XUID] = (int)Points[Client.XUID] - pechc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!l86")
                    {
                        // The !l86 command buys the sa80 weapon id and is priced from sa80Cost, so
                        // the command name, the config key and the weapon id do not share a name.
                        int l86c = Convert.ToInt32(GetServerCFG("mw3shop", "sa80Cost", ""));
                        if ((int)Points[Client.XUID] >= l86c)
                        {
                            int l86 = GetWeapon("iw5_sa80_mp");
                            Client.Other.PrimaryWeapon = l86;
                            Client.Other.CurrentWeapon = l86;
                            Points[Client.XUID] = (int)Points[Client.XUID] - l86c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!mg36")
                    {
                        int mg36c = Convert.ToInt32(GetServerCFG("mw3shop", "mg36Cost", ""));
                        if ((int)Points[Client.XUID] >= mg36c)
                        {
                            int mg36 = GetWeapon("iw5_mg36_mp");
                            Client.Other.PrimaryWeapon = mg36;
                            Client.Other.CurrentWeapon = mg36;
                            Points[Client.XUID] = (int)Points[Client.XUID] - mg36c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!m4")
                    {
                        int m4c = Convert.ToInt32(GetServerCFG("mw3shop", "m4Cost", ""));
                        if ((int)Points[Client.XUID] >= m4c)
                        {
                            int m4 = GetWeapon("iw5_m4_mp");
                            Client.Other.PrimaryWeapon = m4;
                            Client.Other.CurrentWeapon = m4;
                            Points[Client.XUID] = (int)Points[Client.XUID] - m4c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!ak47")
                    {
                        int ak47c = Convert.ToInt32(GetServerCFG("mw3shop", "ak47Cost", ""));
                        if ((int)Points[Client.XUID] >= ak47c)
                        {
                            int ak47 = GetWeapon("iw5_ak47_mp");
                            Client.Other.PrimaryWeapon = ak47;
                            Client.Other.CurrentWeapon = ak47;
                            Points[Client.XUID] = (int)Points[Client.XUID] - ak47c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!m16")
                    {
                        int m16c = Convert.ToInt32(GetServerCFG("mw3shop", "m16Cost", ""));
                        if ((int)Points[Client.XUID] >= m16c)
                        {
                            int m16 = GetWeapon("iw5_m16_mp");
                            Client.Other.PrimaryWeapon = m16;
                            Client.Other.CurrentWeapon = m16;
                            Points[Client.XUID] = (int)Points[Client.XUID] - m16c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!fad")
                    {
                        int fadc = Convert.ToInt32(GetServerCFG("mw3shop", "fadCost", ""));
                        if ((int)Points[Client.XUID] >= fadc)
                        {
                            int fad = GetWeapon("iw5_fad_mp");
                            Client.Other.PrimaryWeapon = fad;
                            Client.Other.CurrentWeapon = fad;
                            Points[Client.XUID] = (int)Points[Client.XUID] - fadc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!acr")
                    {
                        int acrc = Convert.ToInt32(GetServerCFG("mw3shop", "acrCost", ""));
                        if ((int)Points[Client.XUID] >= acrc)
                        {
                            int acr = GetWeapon("iw5_acr_mp");
                            Client.Other.PrimaryWeapon = acr;
                            Client.Other.CurrentWeapon = acr;
                            Points[Client.XUID] = (int)Points[Client.XUID] - acrc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!mk14")
                    {
                        int mk14c = Convert.ToInt32(GetServerCFG("mw3shop", "mk14Cost", ""));
                        if ((int)Points[Client.XUID] >= mk14c)
                        {
                            int mk14 = GetWeapon("iw5_mk14_mp");
                            Client.Other.PrimaryWeapon = mk14;
                            Client.Other.CurrentWeapon = mk14;
                            Points[Client.XUID] = (int)Points[Client.XUID] - mk14c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!scar")
                    {
                        int scarc = Convert.ToInt32(GetServerCFG("mw3shop", "scarCost", ""));
                        if ((int)Points[Client.XUID] >= scarc)
                        {
                            int scarl = GetWeapon("iw5_scar_mp");
                            Client.Other.PrimaryWeapon = scarl;
                            Client.Other.CurrentWeapon = scarl;
                            Points[Client.XUID] = (int)Points[Client.XUID] - scarc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!g36")
                    {
                        int g36c = Convert.ToInt32(GetServerCFG("mw3shop", "g36Cost", ""));
                        if ((int)Points[Client.XUID] >= g36c)
                        {
                            // The !g36 command gives the g36c weapon id and is priced from the
                            // g36Cost key.
                            int g36 = GetWeapon("iw5_g36c_mp");
                            Client.Other.PrimaryWeapon = g36;
                            Client.Other.CurrentWeapon = g36;
                            Points[Client.XUID] = (int)Points[Client.XUID] - g36c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!cm901")
                    {
                        int cm901c = Convert.ToInt32(GetServerCFG("mw3shop", "cm901Cost", ""));
                        if ((int)Points[Client.XUID] >= cm901c)
                        {
                            int cm901 = GetWeapon("iw5_cm901_mp");
                            Client.Other.PrimaryWeapon = cm901;
                            Client.Other.CurrentWeapon = cm901;
                            Points[Client.XUID] = (int)Points[Client.XUID] - cm901c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!claymore")
                    {
                        // The claymore goes into the equipment slot, replacing the id
                        // SurvivorLoadout put there at spawn. The equipment ammo field is set to 2
                        // rather than added to, so buying again refills to 2.
                        int claymorec = Convert.ToInt32(GetServerCFG("mw3shop", "claymoreCost", ""));
                        if ((int)Points[Client.XUID] >= claymorec)
                        {
                            int claymore = GetWeapon("claymore_mp");
                            Client.Other.Equipment = claymore;
                            Client.Ammo.EquipmentAmmo = 2;
                            Points[Client.XUID] = (int)Points[Client.XUID] - claymorec;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!barret")
                    {
                        int barrettc = Convert.ToInt32(GetServerCFG("mw3shop", "barrettCost", ""));
                        if ((int)Points[Client.XUID] >= barrettc)
                        {
                            // The sniper purchases request weapon names that carry a scope suffix,
                            // and the ids GetWeapon returns for them go into the primary slot like
                            // any other purchase.
                            int barrett = GetWeapon("iw5_barrett_mp_barrettscope");
                            Client.Other.PrimaryWeapon = barrett;
                            Client.Other.CurrentWeapon = barrett;
                            Points[Client.XUID] = (int)Points[Client.XUID] - barrettc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!rsass")
                    {
                        int rsassc = Convert.ToInt32(GetServerCFG("mw3shop", "rsassCost", ""));
                        if ((int)Points[Client.XUID] >= rsassc)
                        {
                            int rsass = GetWeapon("iw5_rsass_mp_rsassscope");
                            Client.Other.PrimaryWeapon = rsass;
                            Client.Other.CurrentWeapon = rsass;
                            Points[Client.XUID] = (int)Points[Client.XUID] - rsassc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!msr")
                    {
                        int msrc = Convert.ToInt32(GetServerCFG("mw3shop", "msrCost", ""));
                        if ((int)Points[Client.XUID] >= msrc)
                        {
                            int msr = GetWeapon("iw5_msr_mp_msr_scope");
                            Client.Other.PrimaryWeapon = msr;
                            Client.Other.CurrentWeapon = msr;
                            Points[Client.XUID] = (int)Points[Client.XUID] - msrc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!dragunov")
                    {
                        int dragc = Convert.ToInt32(GetServerCFG("mw3shop", "dragCost", ""));
                        if ((int)Points[Client.XUID] >= dragc)
                        {
                            int drag = GetWeapon("iw5_dragunov_mp_dragunovscope");
                            Client.Other.PrimaryWeapon = drag;
                            Client.Other.CurrentWeapon = drag;
                            Points[Client.XUID] = (int)Points[Client.XUID] - dragc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!l96a1")
                    {
                        int l96a1c = Convert.ToInt32(GetServerCFG("mw3shop", "l96a1Cost", ""));
                        if ((int)Points[Client.XUID] >= l96a1c)
                        {
                            int l96a1 = GetWeapon("iw5_l96a1_mp_l96a1scope");
                            Client.Other.PrimaryWeapon = l96a1;
                            Client.Other.CurrentWeapon = l96a1;
                            Points[Client.XUID] = (int)Points[Client.XUID] - l96a1c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!as50")
                    {
                        int as50c = Convert.ToInt32(GetServerCFG("mw3shop", "as50Cost", ""));
                        if ((int)Points[Client.XUID] >= as50c)
                        {
                            int as50 = GetWeapon("iw5_as50_mp_as50scope");
                            Client.Other.PrimaryWeapon = as50;
                            Client.Other.CurrentWeapon = as50;
                            Points[Client.XUID] = (int)Points[Client.XUID] - as50c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!model")
                    {
                        int modelc = Convert.ToInt32(GetServerCFG("mw3shop", "modelCost", ""));
                        if ((int)Points[Client.XUID] >= modelc)
                        {
                            // !model buys the same shotgun id that survivors already receive at
                            // spawn, so for a freshly spawned survivor it costs points without
                            // changing the weapon.
                            int model = GetWeapon("iw5_1887_mp");
                            Client.Other.PrimaryWeapon = model;
                            Client.Other.CurrentWeapon = model;
                            Points[Client.XUID] = (int)Points[Client.XUID] - modelc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!striker")
                    {
                        int strikerc = Convert.ToInt32(GetServerCFG("mw3shop", "strikerCost", ""));
                        if ((int)Points[Client.XUID] >= strikerc)
                        {
                            int striker = GetWeapon("iw5_striker_mp");
                            Client.Other.PrimaryWeapon = striker;
                            Client.Other.CurrentWeapon = striker;
                            Points[Client.XUID] = (int)Points[Client.XUID] - strikerc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!aa12")
                    {
                        int aa12c = Convert.ToInt32(GetServerCFG("mw3shop", "aa12Cost", ""));
                        if ((int)Points[Client.XUID] >= aa12c)
                        {
                            int aa12 = GetWeapon("iw5_aa12_mp");
                            Client.Other.PrimaryWeapon = aa12;
                            Client.Other.CurrentWeapon = aa12;
                            Points[Client.XUID] = (int)Points[Client.XUID] - aa12c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!usas12")
                    {
                        int usasc = Convert.ToInt32(GetServerCFG("mw3shop", "usasCost", ""));
                        if ((int)Points[Client.XUID] >= usasc)
                        {
                            int usas = GetWeapon("iw5_usas12_mp");
                            Client.Other.PrimaryWeapon = usas;
                            Client.Other.CurrentWeapon = usas;
                            Points[Client.XUID] = (int)Points[Client.XUID] - usasc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    // Survivors asking for !health only receive a notice. With no return here, the
                    // message continues to the later checks, and the walker branch below is
                    // skipped because the team is ALLIES.
                    if (Message == "!health")
                    {
                        iPrintLnBold("^1Only Walkers can buy it!", Client);
                    }
                    if (Message == "!spas12")
                    {
                        int spasc = Convert.ToInt32(GetServerCFG("mw3shop", "spasCost", ""));
                        if ((int)Points[Client.XUID] >= spasc)
                        {
                            int spas = GetWeapon("iw5_spas12_mp");
                            Client.Other.PrimaryWeapon = spas;
                            Client.Other.CurrentWeapon = spas;
                            Points[Client.XUID] = (int)Points[Client.XUID] - spasc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!xm25")
                    {
                        int xm25c = Convert.ToInt32(GetServerCFG("mw3shop", "xm25Cost", ""));
                        if ((int)Points[Client.XUID] >= xm25c)
                        {
                            int xm25 = GetWeapon("xm25_mp");
                            Client.Other.PrimaryWeapon = xm25;
                            Client.Other.CurrentWeapon = xm25;
                            Points[Client.XUID] = (int)Points[Client.XUID] - xm25c;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!rpg")
                    {
                        int rpgc = Convert.ToInt32(GetServerCFG("mw3shop", "rpgCost", ""));
                        if ((int)Points[Client.XUID] >= rpgc)
                        {
                            int rpg = GetWeapon("rpg_mp");
                            // The RPG goes into the primary slot here.
                            Client.Other.PrimaryWeapon = rpg;
                            Client.Other.CurrentWeapon = rpg;
                            Points[Client.XUID] = (int)Points[Client.XUID] - rpgc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    // Perk purchases check only the balance before calling SetPerk, so buying a
                    // perk the player already holds still deducts the price. OnPlayerSpawned
                    // clears perks on every spawn.
                    if (Message == "!fastermelee")
                    {
                        int fmc = Convert.ToInt32(GetServerCFG("mw3shop", "FMCost", ""));
                        if ((int)Points[Client.XUID] >= fmc)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_fastermelee"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - fmc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!fastreload")
                    {
                        int frc = Convert.ToInt32(GetServerCFG("mw3shop", "FRCost", ""));
                        if ((int)Points[Client.XUID] >= frc)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_fastreload"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - frc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!scavenger")
                    {
                        int sc = Convert.ToInt32(GetServerCFG("mw3shop", "ScavengerCost", ""));
                        if ((int)Points[Client.XUID] >= sc)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_scavenger"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - sc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    if (Message == "!blindeye")
                    {
                        int bec = Convert.ToInt32(GetServerCFG("mw3shop", "BECost", ""));
                        if ((int)Points[Client.XUID] >= bec)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_blindeye"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - bec;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    // Survivors pay CBCost for this perk; walkers who type the same command reach
                    // the separate branch priced from CB_ZCost.
                    if (Message == "!coldblood")
                    {
                        int cbc = Convert.ToInt32(GetServerCFG("mw3shop", "CBCost", ""));
                        if ((int)Points[Client.XUID] >= cbc)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_coldblooded"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - cbc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }

                    if (Message == "!bulletaccuracy")
                    {
                        int bac = Convert.ToInt32(GetServerCFG("mw3shop", "BACost", ""));
                        if ((int)Points[Client.XUID] >= bac)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_bulletaccuracy"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - bac;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;

                    }

                    // The survivor stalker price comes from StalkerCost; the walker branch for the
                    // same command reads Stalker_ZCost.
                    if (Message == "!stalker")
                    {
                        int sc = Convert.ToInt32(GetServerCFG("mw3shop", "StalkerCost", ""));
                        if ((int)Points[Client.XUID] >= sc)
                        {
                            Client.Other.SetPerk(GetPerk("specialty_stalker"));
                            Points[Client.XUID] = (int)Points[Client.XUID] - sc;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                }
                // Walker purchases. !health is handled first, then a nested chain of != tests
                // routes !empgrenade, !throwing_knife, !coldblood and !stalker to their own
                // branches. Any other text falls out of the chain to the final return.
                if (Client.Team == Teams.AXIS)
                {
                    if (Message == "!health")
                    {
                        int hc = Convert.ToInt32(GetServerCFG("mw3shop", "zHPCost", ""));
                        // The cap test is strictly greater than 650, so a walker at 650 can still
                        // buy once and reach 700, after which every request is refused. Starting
                        // from 150, that allows at most eleven purchases of 50 each.
                        if ((int)ZHP[Client.XUID] > 650)
                        {
                            iPrintLnBold("^1You can't increase health more.", Client);
                        }
                        else if ((int)Points[Client.XUID] >= hc)
                        {
                            // The new level is stored in ZHP and also written to live health, so
                            // it applies now and on every later walker spawn. Live health is set
                            // to the full new level, not raised by 50 from its current value, so a
                            // damaged walker is also healed.
                            ZHP[Client.XUID] = (int)ZHP[Client.XUID] + 50;
                            Client.Other.Health = (int)ZHP[Client.XUID];
                            Points[Client.XUID] = (int)Points[Client.XUID] - hc;
                            iPrintLnBold("^2Your current health is: ^2" + ZHP[Client.XUID], Client);
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                    // The chain routes by elimination: !empgrenade takes the outermost else,
                    // !throwing_knife the next else, !coldblood the one after that, and only
                    // !stalker is matched by an equality test.
                    if (Message != "!empgrenade")
                    {
                        if (Message != "!throwing_knife")
                        {
                            if (Message != "!coldblood")
                            {
                                if (Message == "!stalker")
                                {
                                    // The walker stalker price is read from Stalker_ZCost, a
                                    // separate key from the survivor StalkerCost.
                                    int pc = Convert.ToInt32(GetServerCFG("mw3shop", "Stalker_ZCost", ""));
                                    if ((int)Points[Client.XUID] >= pc)
                                    {
                                        Client.Other.SetPerk(GetPerk("specialty_stalker"));
                                        Points[Client.XUID] = (int)Points[Client.XUID] - pc;
                                    }
                                    else
                                    {
                                        iPrintLnBold("^1You do not have enough points!", Client);
                                    }
                                    return ChatType.CHAT_NONE;
                                }
                            }
                            else
                            {
                                int pc = Convert.ToInt32(GetServerCFG("mw3shop", "CB_ZCost", ""));
                                if ((int)Points[Client.XUID] >= pc)
                                {
                                    Client.Other.SetPerk(GetPerk("specialty_coldblooded"));
                                    Points[Client.XUID] = (int)Points[Client.XUID] - pc;
                                }
                                else
                                {
                                    iPrintLnBold("^1You do not have enough points!", Client);
                                }
                                return ChatType.CHAT_NONE;
                            }
                        }
                        else
                        {
                            // Throwing knives go into the equipment slot with the equipment ammo
                            // field set to 2, replacing the id SurvivorLoadout placed there at
                            // spawn.
                            int wc = Convert.ToInt32(GetServerCFG("mw3shop", "TKCost", ""));
                            if ((int)Points[Client.XUID] >= wc)
                            {
                                int WeaponTH = GetWeapon("throwingknife_mp");
                                Client.Other.Equipment = WeaponTH;
                                Client.Ammo.EquipmentAmmo = 2;
                                Points[Client.XUID] = (int)Points[Client.XUID] - wc;
                            }
                            else
                            {
                                iPrintLnBold("^1You do not have enough points!", Client);
                            }
                            return ChatType.CHAT_NONE;
                        }
                    }
                    else
                    {
                        // The EMP grenade goes into the offhand slot, replacing the id set at
                        // spawn, and the offhand ammo field is set to 2.
                        int ec = Convert.ToInt32(GetServerCFG("mw3shop", "EmpGrenadeCost", ""));
                        if ((int)Points[Client.XUID] >= ec)
                        {
                            int WeaponE = GetWeapon("emp_grenade_mp");
                            Client.Other.OffhandWeapon = WeaponE;
                            Client.Ammo.OffhandAmmo = 2;
                            Points[Client.XUID] = (int)Points[Client.XUID] - ec;
                        }
                        else
                        {
                            iPrintLnBold("^1You do not have enough points!", Client);
                        }
                        return ChatType.CHAT_NONE;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while handling a command, such as a failed price parse or a
                // missing table entry, is shown to the sender as a DEV line. State changes made
                // before the throw stay in place, and execution continues to the final return.
                iPrintLn("[^1DEV^7]: " + e.Message, Client);
            }
            // Example: "!foo" matches no command but starts with "!", so it is hidden; "hello" is
            // sent as normal chat to all. Commands that returned earlier never reach this line.
            return Message.StartsWith("!") ? ChatType.CHAT_NONE : ChatType.CHAT_ALL;
        }
    }
}
