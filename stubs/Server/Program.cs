// Stand-in for the game server: loads the plugin's assembly, creates its CPlugin class and calls its hooks
// for events typed one a line on standard input. What the plugin does shows on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Addon;

namespace Server
{
    class Program
    {
        static void Main(string[] args)
        {
            string path = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "mw3zombie.dll"));
            Type type = Assembly.LoadFrom(path).GetTypes().First(t => t.IsSubclassOf(typeof(CPlugin)));
            CPlugin plugin = (CPlugin)Activator.CreateInstance(type);
            Dictionary<string, ServerClient> clients = new Dictionary<string, ServerClient>();
            int nextClientNum = 0;
            plugin.OnServerLoad();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                string command = words[0];
                int named = command == "damage" ? 2 : command == "spawn" || command == "say" || command == "status" ? 1 : 0;
                string missing = words.Skip(1).Take(named).FirstOrDefault(name => !clients.ContainsKey(name));
                if (command == "map" && words.Length == 2)
                {
                    plugin.OnMapChange();
                }
                else if (command == "fast_restart" && words.Length == 1)
                {
                    plugin.OnFastRestart();
                }
                else if (command == "connect" && words.Length == 3 && (words[2] == "allies" || words[2] == "axis"))
                {
                    ServerClient client = new ServerClient();
                    client.Name = words[1];
                    client.ClientNum = nextClientNum++;
                    // The XUID is built from the client number rather than taken from a player
                    // account as on the game server, so it depends only on connect order.
                    client.XUID = "01100001" + client.ClientNum.ToString("X8");
                    client.Team = words[2] == "allies" ? Teams.ALLIES : Teams.AXIS;
                    clients[client.Name] = client;
                    plugin.OnPlayerConnect(client);
                }
                else if (missing != null)
                {
                    Console.WriteLine("no player named " + missing);
                }
                else if (command == "spawn" && words.Length == 2)
                {
                    clients[words[1]].Other.Health = 100;
                    plugin.OnPlayerSpawned(clients[words[1]]);
                }
                else if (command == "say" && words.Length > 2)
                {
                    string text = string.Join(" ", words.Skip(2));
                    if (plugin.OnSay(text, clients[words[1]]) == ChatType.CHAT_ALL)
                    {
                        Console.WriteLine("[" + words[1] + " to all] " + text);
                    }
                }
                else if (command == "damage" && words.Length == 5 && int.TryParse(words[4], out int amount))
                {
                    ServerClient attacker = clients[words[1]];
                    ServerClient victim = clients[words[2]];
                    victim.Other.Health -= plugin.OnPlayerDamaged(attacker, victim, words[3], amount);
                    // Reaching zero health only counts a kill and prints a line; unlike the game,
                    // the victim is not killed or respawned and stays in play with health at or
                    // below zero.
                    if (victim.Other.Health <= 0)
                    {
                        attacker.Stats.Kills++;
                        Console.WriteLine(attacker.Name + " killed " + victim.Name + " with " + words[3]);
                    }
                }
                else if (command == "status" && words.Length == 2)
                {
                    ServerClient client = clients[words[1]];
                    Console.WriteLine(client.Name + ": team " + client.Team + ", health " + client.Other.Health + ", speed " + client.Other.SpeedScale
                        + ", model " + client.Other.Model + ", primary " + plugin.WeaponName(client.Other.PrimaryWeapon)
                        + ", secondary " + plugin.WeaponName(client.Other.SecondaryWeapon) + ", current " + plugin.WeaponName(client.Other.CurrentWeapon)
                        + ", equipment " + plugin.WeaponName(client.Other.Equipment) + ", offhand " + plugin.WeaponName(client.Other.OffhandWeapon)
                        + ", ammo " + client.Ammo.PrimaryAmmo + "/" + client.Ammo.PrimaryAmmoClip + " " + client.Ammo.SecondaryAmmo + "/" + client.Ammo.SecondaryAmmoClip
                        + " " + client.Ammo.EquipmentAmmo + " " + client.Ammo.OffhandAmmo
                        + ", perks " + string.Join(" ", client.Other.Perks.Select(plugin.PerkName)));
                }
                else
                {
                    Console.WriteLine("unknown event: " + line);
                }
            }
        }
    }
}
