// Stand-in for the host audio editor: the errors it throws, as COM errors with their messages.
using System.Collections;
using System.Runtime.InteropServices;

namespace ForgeStandIn
{
    public class StandInException : COMException
    {
        public const int FileNotFound = unchecked((int)0x80070002);
        public const int NotWave = unchecked((int)0x80040201);
        public const int NoEffect = unchecked((int)0x80040202);
        public const int NoPreset = unchecked((int)0x80040203);
        public const int NoRenderer = unchecked((int)0x80040204);
        public const int Unavailable = unchecked((int)0x80040205);

        static readonly Hashtable messages = new Hashtable() {
            { FileNotFound, "The file could not be found." },
            { NotWave, "The file is not an 8- or 16-bit PCM RIFF WAV file." },
            { NoEffect, "The effect was not found." },
            { NoPreset, "The preset was not found." },
            { NoRenderer, "The file format or template was not found." },
            { Unavailable, "This feature is not available." },
        };

        public StandInException(int hr) : base(MessageOf(hr), hr) {}

        public static string MessageOf(int hr)
        {
            return (string)messages[hr];
        }
    }
}
