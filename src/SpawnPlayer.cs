using System;
using MoreMountains.Tools;

namespace SkyGameKit
{
    /// <summary>
    /// The level's player spawner. It tells which squad slot's aircraft is flying now.
    /// </summary>
    public class SpawnPlayer : Singleton<SpawnPlayer>
    {
        public event Action<int> OnSwitchPlayer = (int slot) => { };

        /// <summary>
        /// The aircraft of this squad slot flies now.
        /// </summary>
        public void SwitchPlayer(int slot)
        {
            OnSwitchPlayer(slot);
        }
    }
}
