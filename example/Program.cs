/*
 * Builds three SAVE_DATA settings sets and prints each one's 96-character bit word from getbit.
 * The first two also print the bytes from Division. The first set keeps left and right apart. The
 * second uses the defaults. The third is a Clone taken before the original's left volume changes.
 */
using System;

namespace LV3313
{
    /// <summary>
    /// Builds the control word for a few settings sets and prints it as bits and as the bytes sent.
    /// </summary>
    class Program
    {
        static void Main()
        {
            SAVE_DATA apart = new SAVE_DATA();
            apart.LRSync_Flg = 0;
            apart.Input_Selector = 2;
            apart.Input_Gain_L = 3;
            apart.Input_Gain_R = 5;
            apart.Volume_control_L = 80;
            apart.Volume_control_R = 5;
            apart.Tone_Treble_L = 8;
            apart.Tone_Treble_R = 2;
            apart.Tone_Base_L = 6;
            apart.Tone_Base_R = 12;
            apart.Fader_LFOUT = 1;
            apart.Fader_LROUT = 2;
            apart.Fader_RFOUT = 3;
            apart.Fader_RROUT = 4;
            Show("Left and right apart (LRSync_Flg = 0)", apart);

            SAVE_DATA mirrored = new SAVE_DATA();
            Show("Defaults, left mirrored into the right slots", mirrored);

            // Clone runs before the change, so the copy's bits still carry left volume 80.
            SAVE_DATA copy = apart.Clone();
            apart.Volume_control_L = 20;
            Console.WriteLine("Clone of the first set, after the original's left volume became 20:");
            Console.WriteLine("  bits:  " + copy.getbit);
        }

        static void Show(string title, SAVE_DATA settings)
        {
            Console.WriteLine(title + ":");
            Console.WriteLine("  bits:  " + settings.getbit);
            // BitConverter.ToString joins the bytes with hyphens, and Division lists the word's
            // lowest byte first.
            Console.WriteLine("  bytes: " + BitConverter.ToString(settings.Division()));
        }
    }
}
