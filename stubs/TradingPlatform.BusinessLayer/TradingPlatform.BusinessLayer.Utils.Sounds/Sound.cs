// Stand-in for the trading platform's API: the sounds that the platform plays, and the file in its sounds folder
// (FilesHelper.SoundsFolder) that each plays by default (named after the sound).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils.Sounds
{
    public sealed partial class Sound
    {
        public static readonly Sound DefaultAlert = new Sound(nameof(DefaultAlert));
        public static readonly Sound FilterAlert = new Sound(nameof(FilterAlert));
        public static readonly Sound DeltaUpALert = new Sound(nameof(DeltaUpALert));
        public static readonly Sound DeltaDownALert = new Sound(nameof(DeltaDownALert));

        public static IReadOnlyDictionary<Sound, string> Defaults { get; } = new Dictionary<Sound, string>
        {
            { DefaultAlert, DefaultAlert + ".wav" },
            { FilterAlert, FilterAlert + ".wav" },
            { DeltaUpALert, DeltaUpALert + ".wav" },
            { DeltaDownALert, DeltaDownALert + ".wav" },
        };

        private readonly string name;

        private Sound(string name) => this.name = name;

        public override string ToString() => this.name;
    }
}
