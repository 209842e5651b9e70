/*
 * Drives the plugin's hooks directly, in the same order the server's event loop uses, and checks
 * what the stubbed CPlugin prints to Console, the client objects and the server.ini file. xUnit
 * builds a new instance for each test, so each test gets a new plugin, a new temp folder as the
 * current directory (and so its own server.ini) and a new client counter. Current directory and
 * Console.Out belong to the whole process, which is why the assembly attribute below turns off
 * parallel test runs. Spawn, Kill, Say, GivePoints and AssertPoints compose events, and a client's
 * points are read only through the "!mypoints" reply.
 */
using System;
using System.IO;
using Addon;
using Xunit;
using Plugin = mw3zombie.mw3zombie;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mw3zombie.Tests
{
    // Calls the plugin's hooks as the server does; what it prints, the clients and the config file are checked.
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put back the real console after the constructor redirects it.
        /// </summary>
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        /// <summary>
        /// A new, empty folder under the system temp path, made once per test instance.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Built directly here, where the server finds the CPlugin subclass by reflection.
        /// </summary>
        readonly Plugin plugin = new Plugin();
        /// <summary>
        /// Next client number; Spawn also builds XUIDs from it ("xuid0", "xuid1", …), so GivePoints
        /// can mark exactly one client as DevXUID.
        /// </summary>
        int clients;

        /// <summary>
        /// The current directory changes before OnServerLoad, so the default prices it writes go
        /// into this test's server.ini and not into a shared folder.
        /// </summary>
        public PluginTests()
        {
            Directory.SetCurrentDirectory(folder);
            Console.SetOut(output);
            plugin.OnServerLoad();
        }

        /// <summary>
        /// The current directory moves out of the folder first, so the folder is not in use when it
        /// is deleted with its server.ini.
        /// </summary>
        public void Dispose()
        {
            Console.SetOut(console);
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Clearing the buffer first means the result holds only what this action printed; output
        /// from an earlier Spawn or purchase is dropped here.
        /// </summary>
        string Run(Action action)
        {
            output.GetStringBuilder().Clear();
            action();
            return output.ToString();
        }

        /// <summary>
        /// The ChatType result is discarded; tests that check it call OnSay directly.
        /// </summary>
        string Say(ServerClient client, string message)
        {
            return Run(() => plugin.OnSay(message, client));
        }

        /// <summary>
        /// Follows the server's connect then spawn steps, including health 100 before
        /// OnPlayerSpawned. ClientNum comes from the counter, so the first client spawned in a test
        /// is client 0 (the "!shop" check expects "to client 0").
        /// </summary>
        ServerClient Spawn(string name, Teams team)
        {
            ServerClient client = new ServerClient { Name = name, XUID = "xuid" + clients, ClientNum = clients++, Team = team };
            plugin.OnPlayerConnect(client);
            client.Other.Health = 100;
            plugin.OnPlayerSpawned(client);
            return client;
        }

        /// <summary>
        /// Repeats the server's damage handling: 1000 damage from "iw5_1887_mp", which any spawn
        /// health in these tests falls to.
        /// </summary>
        string Kill(ServerClient attacker, ServerClient victim)
        {
            return Run(() =>
            {
                // The hook's return value, not the 1000, is taken off, so a hit the plugin cancels
                // leaves health unchanged and counts no kill. Health is never reset here, so each
                // later Kill on the same victim counts as another kill.
                victim.Other.Health -= plugin.OnPlayerDamaged(attacker, victim, "iw5_1887_mp", 1000);
                if (victim.Other.Health <= 0)
                {
                    // The kill count rises only after OnPlayerDamaged has run, so during the hook
                    // the plugin sees the count from before this kill.
                    attacker.Stats.Kills++;
                }
            });
        }

        /// <summary>
        /// Each "!dp" from the DevXUID holder adds 100 points. The loop uses integer division, so
        /// 1400 gives 14 calls and 150 would give only 100. Each call overwrites DevXUID, so only
        /// the last client given points keeps it.
        /// </summary>
        void GivePoints(ServerClient client, int points)
        {
            plugin.SetServerCFG("MW3SHOP", "DevXUID", client.XUID);
            for (int i = 0; i < points / 100; i++)
            {
                Say(client, "!dp");
            }
        }

        void AssertPoints(ServerClient client, int points)
        {
            // The newline after the number makes the match end there, so 50 would not pass on a
            // reply of 500.
            Assert.Contains("[bold to " + client.Name + "] ^2YOUR POINTS: " + points + "\n", Say(client, "!mypoints"));
        }

        [Fact]
        public void ServerLoadSetsInfectDvarsAndWritesDefaultPricesKeepingOnesThere()
        {
            Assert.Equal("infect", plugin.GetDvar("g_gametype"));
            Assert.Equal("20", plugin.GetDvar("scr_infect_timelimit"));
            Assert.Equal("100", plugin.GetServerCFG("MW3SHOP", "ammoCost", ""));
            Assert.Equal("420", plugin.GetServerCFG("MW3SHOP", "claymoreCost", ""));
            File.WriteAllText("server.ini", "[MW3SHOP]\nammoCost=5\n");
            plugin.OnServerLoad();
            Assert.Equal("5", plugin.GetServerCFG("MW3SHOP", "ammoCost", ""));
            Assert.Equal("420", plugin.GetServerCFG("MW3SHOP", "claymoreCost", ""));
        }

        [Fact]
        public void MapChangeSetsInfectDvarsAndAsksForOneFastRestartTheFirstTimeOnly()
        {
            plugin.SetDvar("scr_infect_winlimit", "1");
            Assert.Contains("[console] command: fast_restart", Run(plugin.OnMapChange));
            Assert.Equal("15", plugin.GetDvar("scr_infect_winlimit"));
            Assert.DoesNotContain("fast_restart", Run(plugin.OnMapChange));
        }

        [Fact]
        public void FastRestartSetsInfectDvars()
        {
            plugin.SetDvar("g_gametype", "dm");
            plugin.SetDvar("g_allowVote", "1");
            Assert.DoesNotContain("fast_restart", Run(plugin.OnFastRestart));
            Assert.Equal("infect", plugin.GetDvar("g_gametype"));
            Assert.Equal("0", plugin.GetDvar("g_allowVote"));
        }

        [Fact]
        public void PlayerConnectSetsTheClientsDidYouKnowDvar()
        {
            ServerClient client = new ServerClient { Name = "Ann", XUID = "xuid7", ClientNum = 7, Team = Teams.ALLIES };
            Assert.Contains("[dvar for client 7] didyouknow \"Now playing: ^1ZOMBIEMOD", Run(() => plugin.OnPlayerConnect(client)));
        }

        [Fact]
        public void SpawnGivesSurvivorsTheirLoadoutAndWalkersTheirs()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            survivor.Other.SetPerk(plugin.GetPerk("specialty_stalker"));
            survivor.Other.Health = 20;
            plugin.OnPlayerSpawned(survivor);
            Assert.Equal(plugin.GetWeapon("iw5_1887_mp"), survivor.Other.PrimaryWeapon);
            Assert.Equal(plugin.GetWeapon("iw5_1887_mp"), survivor.Other.CurrentWeapon);
            Assert.Equal(plugin.GetWeapon("iw5_usp45_mp"), survivor.Other.SecondaryWeapon);
            Assert.Equal(new[] { 5, 30, 5, 30 }, new[] { survivor.Ammo.PrimaryAmmo, survivor.Ammo.PrimaryAmmoClip, survivor.Ammo.SecondaryAmmo, survivor.Ammo.SecondaryAmmoClip });
            Assert.Equal(100, survivor.Other.Health);
            Assert.Empty(survivor.Other.Perks);

            // Only OnPlayerSpawned runs for this walker, with no connect. Its clip starts at 12 to
            // show the spawn empties it.
            ServerClient walker = new ServerClient { Name = "Bo", XUID = "xuid8", ClientNum = 8, Team = Teams.AXIS };
            walker.Ammo.PrimaryAmmoClip = 12;
            string said = Run(() => plugin.OnPlayerSpawned(walker));
            Assert.Equal(plugin.GetWeapon("iw5_usp45_mp_tactical"), walker.Other.PrimaryWeapon);
            Assert.Equal(plugin.GetWeapon("iw5_usp45_mp_tactical"), walker.Other.CurrentWeapon);
            Assert.Equal(0, walker.Ammo.PrimaryAmmoClip);
            // The walker class is random and not seeded, so the test checks whichever class the
            // reply names against that class's health, speed and model.
            if (said.Contains("^1Normal walker"))
            {
                Assert.Equal((150, 1.2f), (walker.Other.Health, walker.Other.SpeedScale));
            }
            else
            {
                Assert.Contains("[bold to Bo] ^5Your random walker class is ^2Juggernaut walker", said);
                Assert.Equal((300, 0.75f, "mp_fullbody_opforce_juggernaut"), (walker.Other.Health, walker.Other.SpeedScale, walker.Other.Model));
            }
        }

        [Fact]
        public void WalkerKillsBringPointsSpreesAndAwardsAndTheKilledSurvivorPoints()
        {
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            string said = "";
            for (int i = 0; i < 5; i++)
            {
                said += Kill(walker, survivor);
            }
            Assert.Contains("[bold to Bo] ^5You've got ^1500^5 points!", said);
            Assert.Contains("[to all] Bo ^3is on ^1KILLING SPREE", said);
            Assert.Contains("[to all] Bo ^3is on ^1RAMPAGE SPREE!", said);
            Assert.Contains("[to all] Bo ^3got a ^1multikill ^3with ^52 ^3kills!", said);
            Assert.Contains("[bold to Bo] ^4You have earned ^1Fast Reload ^4perk! [^3Award^4]", said);
            Assert.Equal(new[] { plugin.GetPerk("specialty_fastreload") }, walker.Other.Perks);
            AssertPoints(walker, 500);
            AssertPoints(survivor, 75);
        }

        [Fact]
        public void OnlyALethalHitOnAnEnemyScores()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            ServerClient teammate = Spawn("Cy", Teams.ALLIES);
            Assert.Equal(40, plugin.OnPlayerDamaged(survivor, walker, "iw5_1887_mp", 40));
            Kill(survivor, teammate);
            AssertPoints(survivor, 0);
        }

        [Fact]
        public void InfoChatAnswersTheAsker()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            Assert.Contains("[bold to Ann] ^2Survive the Walking DEAD!", Say(survivor, "!z_info"));
            Assert.Contains("[bold to Ann] 150 100", Say(survivor, "!myhealth"));
            Assert.Contains("[bold to Ann] ^2This is the shop", Say(survivor, "!tut"));
            Assert.Contains("[bold to Ann] ^2Created by TelvoVan.", Say(survivor, "!credits"));
            Assert.Equal(ChatType.CHAT_NONE, plugin.OnSay("!tut", survivor));
            Assert.Equal(ChatType.CHAT_ALL, plugin.OnSay("hello", survivor));
            Assert.DoesNotContain("points", Say(survivor, "!dp"));
            AssertPoints(survivor, 0);
            plugin.SetServerCFG("MW3SHOP", "DevXUID", survivor.XUID);
            Assert.Contains("[bold to Ann] ^5Currently you have ^1100^5 points", Say(survivor, "!dp"));
            AssertPoints(survivor, 100);
        }

        [Fact]
        public void ShopListsShowEachTeamItsItemsWithTheConfigPrices()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            Assert.Contains("[bold to client 0] ^1!weapons^7 - ^3shows weapon list", Say(survivor, "!shop"));
            Assert.Contains("[bold to Bo] ^3!empgrenade ^2[200]^7|^3!throwing_knife ^2[200]^7|^3!health ^2[120]", Say(walker, "!shop"));
            Assert.Contains("[bold to Ann] !smg^7-^2SMGs", Say(survivor, "!weapons"));
            Assert.Contains("!fastermelee^2[450]^7|^3!fastreload^2[500]", Say(survivor, "!perks"));
            Assert.Contains("!coldblood ^2[250]^7|^3!stalker ^2[200]", Say(walker, "!perks"));
            Assert.Contains("^3!mp5^2[500]^7|^3!mp7^2[650]", Say(survivor, "!smg"));
            Assert.Contains("^3!m60^2[990]", Say(survivor, "!lmg"));
            Assert.Contains("^3!m4^2[800]", Say(survivor, "!assault"));
            Assert.Contains("^3!barret^2[900]", Say(survivor, "!snipe"));
            Assert.Contains("^3!model^2[700]", Say(survivor, "!shotguns"));
            Assert.Contains("^3!rpg^2[1010]^7|^3!xm25^2[910]^7|^3!claymore^2[420]", Say(survivor, "!expl"));
        }

        [Fact]
        public void SurvivorBuysAmmoAWeaponAndAClaymore()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            GivePoints(survivor, 1400);
            Assert.Contains("[sound at 0 0 0] ammo_crate_use", Say(survivor, "!ammo"));
            Assert.Equal(180, survivor.Ammo.PrimaryAmmoClip);
            Say(survivor, "!m4");
            Assert.Equal(plugin.GetWeapon("iw5_m4_mp"), survivor.Other.PrimaryWeapon);
            Assert.Equal(plugin.GetWeapon("iw5_m4_mp"), survivor.Other.CurrentWeapon);
            Say(survivor, "!claymore");
            Assert.Equal(plugin.GetWeapon("claymore_mp"), survivor.Other.Equipment);
            Assert.Equal(2, survivor.Ammo.EquipmentAmmo);
            AssertPoints(survivor, 80);
        }

        [Fact]
        public void SurvivorBuysAPerk()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            GivePoints(survivor, 500);
            Say(survivor, "!fastreload");
            Assert.Equal(new[] { plugin.GetPerk("specialty_fastreload") }, survivor.Other.Perks);
            AssertPoints(survivor, 0);
        }

        [Fact]
        public void WalkerBuysHealthAnEmpGrenadeThrowingKnivesAndPerks()
        {
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            GivePoints(walker, 1000);
            Assert.Contains("[bold to Bo] ^2Your current health is: ^2200", Say(walker, "!health"));
            Assert.Equal(200, walker.Other.Health);
            Say(walker, "!empgrenade");
            Assert.Equal((plugin.GetWeapon("emp_grenade_mp"), 2), (walker.Other.OffhandWeapon, walker.Ammo.OffhandAmmo));
            Say(walker, "!throwing_knife");
            Assert.Equal((plugin.GetWeapon("throwingknife_mp"), 2), (walker.Other.Equipment, walker.Ammo.EquipmentAmmo));
            Say(walker, "!coldblood");
            Say(walker, "!stalker");
            Assert.Equal(new[] { plugin.GetPerk("specialty_coldblooded"), plugin.GetPerk("specialty_stalker") }, walker.Other.Perks);
            AssertPoints(walker, 30);
        }

        [Fact]
        public void TooFewPointsAreRefused()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            GivePoints(survivor, 700);
            Assert.Contains("[bold to Ann] ^1You do not have enough points!", Say(survivor, "!m4"));
            Assert.Equal(plugin.GetWeapon("iw5_1887_mp"), survivor.Other.PrimaryWeapon);
            AssertPoints(survivor, 700);
            Assert.Contains("[bold to Bo] ^1You do not have enough points!", Say(walker, "!empgrenade"));
            Assert.Equal(plugin.GetWeapon("0"), walker.Other.OffhandWeapon);
        }

        [Fact]
        public void WalkersCantUseSurvivorCommandsNorSurvivorsWalkerOnes()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            GivePoints(walker, 1000);
            Assert.Contains("[bold to Bo] ^1You can't use it", Say(walker, "!weapons"));
            Say(walker, "!m4");
            Assert.Equal(plugin.GetWeapon("iw5_usp45_mp_tactical"), walker.Other.PrimaryWeapon);
            AssertPoints(walker, 1000);
            GivePoints(survivor, 200);
            Assert.Contains("[bold to Ann] ^1Only Walkers can buy it!", Say(survivor, "!health"));
            Assert.Equal(100, survivor.Other.Health);
            AssertPoints(survivor, 200);
        }

        [Fact]
        public void WalkerHealthStopsAtItsCap()
        {
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            GivePoints(walker, 1500);
            for (int i = 0; i < 11; i++)
            {
                Say(walker, "!health");
            }
            Assert.Contains("[bold to Bo] ^1You can't increase health more.", Say(walker, "!health"));
            Assert.Equal(700, walker.Other.Health);
            AssertPoints(walker, 180);
        }

        [Fact]
        public void APriceAnAdminSetIsListedAndCharged()
        {
            // The price is written before the spawn and is shown and charged as 50, so 100 points
            // end at 50.
            plugin.SetServerCFG("MW3SHOP", "m4Cost", "50");
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            GivePoints(survivor, 100);
            Assert.Contains("^3!m4^2[50]", Say(survivor, "!assault"));
            Say(survivor, "!m4");
            Assert.Equal(plugin.GetWeapon("iw5_m4_mp"), survivor.Other.PrimaryWeapon);
            AssertPoints(survivor, 50);
        }

        [Fact]
        public void SpecialAbilityComesWithKillsAndIsRefusedToWalkersAndTooFewKills()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            Assert.Contains("[bold to Ann] ^1You can't activate special ability. You need to earn specific kills.", Say(survivor, "!sa"));
            survivor.Stats.Kills = 5;
            Assert.Contains("[to all] Ann ^2HAVE EARNED SPECIAL ABILITY", Kill(survivor, walker));
            survivor.Other.Health = 100;
            string said = Say(survivor, "!sa");
            if (said.Contains("Free ammo!"))
            {
                Assert.Equal(80, survivor.Ammo.PrimaryAmmoClip);
            }
            else if (said.Contains("2x Health!"))
            {
                Assert.Equal(200, survivor.Other.Health);
            }
            else if (said.Contains("+200 points!"))
            {
                AssertPoints(survivor, 300);
            }
            else
            {
                Assert.Contains("[bold to Ann] ^1Your random ^3special ability ^1is: Nothing! :trolface:", said);
            }
            Assert.Contains("[bold to Ann] ^1You can't use it now. You don't have enough special points!", Say(survivor, "!sa"));
            walker.Stats.Kills = 5;
            Assert.Contains("[bold to Bo] ^1Not allowed for Walkers", Say(walker, "!sa"));
        }

        [Fact]
        public void FirestormIsRefusedForTooFewKillsWalkersAndNoPoints()
        {
            ServerClient survivor = Spawn("Ann", Teams.ALLIES);
            ServerClient walker = Spawn("Bo", Teams.AXIS);
            Assert.Contains("[bold to Ann] ^1You can't activate special ability. You need to earn specific kills.", Say(survivor, "!firestorm"));
            survivor.Stats.Kills = 13;
            Assert.Contains("[bold to Ann] ^1You can't use it now. You don't have enough special points!", Say(survivor, "!firestorm"));
            survivor.Stats.Kills = 14;
            Assert.Contains("[to all] Ann ^2HAVE EARNED ^1FIRESTORM", Kill(survivor, walker));
            Assert.Contains("[bold to Ann] ^1This effect was removed by BrareLix/Welravan :(", Say(survivor, "!firestorm"));
            walker.Stats.Kills = 13;
            Assert.Contains("[bold to Bo] ^1Not allowed for Walkers", Say(walker, "!firestorm"));
        }
    }
}
