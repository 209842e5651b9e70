// Stand-in for the game server's plugin API: a connected player as the server hands it to a plugin.
using System.Collections.Generic;

namespace Addon
{
    public enum Teams
    {
        AXIS,
        ALLIES
    }

    public enum ChatType
    {
        CHAT_NONE,
        CHAT_ALL
    }

    public class Vector
    {
        public float X;
        public float Y;
        public float Z;

        public Vector(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class ClientOther
    {
        public int Health { get; set; }
        public float SpeedScale { get; set; } = 1f;
        public int PrimaryWeapon { get; set; }
        public int SecondaryWeapon { get; set; }
        public int CurrentWeapon { get; set; }
        public int Equipment { get; set; }
        public int OffhandWeapon { get; set; }
        public string Model { get; private set; } = "";
        public List<int> Perks { get; } = new List<int>();

        /// <summary>
        /// Only stores the name; nothing is loaded or shown, whereas the game server changes the
        /// model the player appears with.
        /// </summary>
        public void SetPlayerModel(string model)
        {
            Model = model;
        }

        public void SetPerk(int id)
        {
            Perks.Add(id);
        }

        public void ClearPerks()
        {
            Perks.Clear();
        }
    }

    public class ClientAmmo
    {
        public int PrimaryAmmo { get; set; }
        public int PrimaryAmmoClip { get; set; }
        public int SecondaryAmmo { get; set; }
        public int SecondaryAmmoClip { get; set; }
        public int EquipmentAmmo { get; set; }
        public int OffhandAmmo { get; set; }
    }

    public class ClientStats
    {
        public int Kills { get; set; }
    }

    public class ServerClient
    {
        public string Name { get; set; }
        public string XUID { get; set; }
        public int ClientNum { get; set; }
        public Teams Team { get; set; }
        public float OriginX { get; set; }
        public float OriginY { get; set; }
        public float OriginZ { get; set; }
        public ClientOther Other { get; } = new ClientOther();
        public ClientAmmo Ammo { get; } = new ClientAmmo();
        public ClientStats Stats { get; } = new ClientStats();
    }
}
