// Stand-in for the game server's plugin API: the base class that the server creates a plugin from,
// with the hooks it calls and the server calls a plugin makes. Output goes to standard output.
using System;
using System.Collections.Generic;
using System.IO;

namespace Addon
{
    public abstract class CPlugin
    {
        /// <summary>
        /// Dvars here live only in this object's dictionary, which starts empty and gives an empty
        /// string for an unset name, whereas in the game server they are the engine's own settings.
        /// </summary>
        Dictionary<string, string> dvars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        List<string> weapons = new List<string> { "none" };
        List<string> perks = new List<string> { "none" };

        public virtual void OnServerLoad()
        {
        }

        public virtual void OnMapChange()
        {
        }

        public virtual void OnFastRestart()
        {
        }

        public virtual void OnPlayerConnect(ServerClient Client)
        {
        }

        public virtual void OnPlayerSpawned(ServerClient Client)
        {
        }

        public virtual int OnPlayerDamaged(ServerClient Attacker, ServerClient Victim, string Weapon, int Damage)
        {
            return Damage;
        }

        public virtual ChatType OnSay(string Message, ServerClient Client)
        {
            return ChatType.CHAT_NONE;
        }

        public void SetDvar(string name, string value)
        {
            dvars[name] = value;
        }

        public string GetDvar(string name)
        {
            string value;
            return dvars.TryGetValue(name, out value) ? value : "";
        }

        /// <summary>
        /// Only prints the setting; nothing is stored or sent, so a later GetDvar does not see it,
        /// unlike the game server, which sets the dvar on that player's client.
        /// </summary>
        public void SetClientDvar(int clientNum, string dvar)
        {
            Console.WriteLine("[dvar for client " + clientNum + "] " + dvar);
        }

        static string ConfigPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "server.ini"); }
        }

        static Dictionary<string, Dictionary<string, string>> ReadServerCFG()
        {
            Dictionary<string, Dictionary<string, string>> config = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> section = null;
            if (!File.Exists(ConfigPath))
            {
                return config;
            }
            foreach (string raw in File.ReadAllLines(ConfigPath))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2);
                    if (!config.TryGetValue(name, out section))
                    {
                        section = config[name] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    }
                }
                else if (section != null && equals > 0)
                {
                    section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return config;
        }

        public string GetServerCFG(string section, string key, string defaultValue)
        {
            Dictionary<string, string> keys;
            string value;
            return ReadServerCFG().TryGetValue(section, out keys) && keys.TryGetValue(key, out value) ? value : defaultValue;
        }

        public void SetServerCFG(string section, string key, string value)
        {
            Dictionary<string, Dictionary<string, string>> config = ReadServerCFG();
            if (!config.ContainsKey(section))
            {
                config[section] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            config[section][key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, string>> pair in config)
            {
                lines.Add("[" + pair.Key + "]");
                foreach (KeyValuePair<string, string> entry in pair.Value)
                {
                    lines.Add(entry.Key + "=" + entry.Value);
                }
            }
            File.WriteAllLines(ConfigPath, lines);
        }

        /// <summary>
        /// Ids here follow the order of first request, with none at 0, and an unknown name is added
        /// to the list rather than looked up in the game's own weapon and perk tables.
        /// </summary>
        static int IndexOf(List<string> table, string name)
        {
            if (!table.Contains(name))
            {
                table.Add(name);
            }
            return table.IndexOf(name);
        }

        public int GetWeapon(string name)
        {
            return IndexOf(weapons, name);
        }

        public int GetPerk(string name)
        {
            return IndexOf(perks, name);
        }

        public string WeaponName(int id)
        {
            return weapons[id];
        }

        public string PerkName(int id)
        {
            return perks[id];
        }

        static string Audience(ServerClient client)
        {
            return client == null ? "all" : client.Name;
        }

        public void iPrintLn(string message, ServerClient client)
        {
            Console.WriteLine("[to " + Audience(client) + "] " + message);
        }

        public void iPrintLnBold(string message, ServerClient client)
        {
            Console.WriteLine("[bold to " + Audience(client) + "] " + message);
        }

        public void TellClient(int clientNum, string message, bool bold)
        {
            Console.WriteLine("[" + (bold ? "bold " : "") + "to client " + clientNum + "] " + message);
        }

        public void ServerPrint(string text)
        {
            Console.WriteLine("[console] " + text);
        }

        public void ServerCommand(string command)
        {
            Console.WriteLine("[console] command: " + command);
        }

        public void PlaySoundOnPlayer(ServerClient client, string sound)
        {
            Console.WriteLine("[sound on " + client.Name + "] " + sound);
        }

        public void PlaySoundAtOrigin(Vector origin, string sound)
        {
            Console.WriteLine("[sound at " + origin.X + " " + origin.Y + " " + origin.Z + "] " + sound);
        }
    }
}
