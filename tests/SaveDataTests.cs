using Xunit;

namespace LV3313
{
    /// <summary>
    /// Expected words are written field by field, highest bits first, from the layout described on
    /// datastring and Division; each field is noted with its value and its code.
    /// </summary>
    public class SaveDataTests
    {
        /// <summary>
        /// Left and right differ in every pair, and volume and tone sit on both sides of their
        /// mapping bounds: volume 9 and 10, tone 5 and 6, with tone 0 and 12 at the ends.
        /// </summary>
        private static SAVE_DATA Settings(ushort lrSync)
        {
            SAVE_DATA s = new SAVE_DATA();
            s.LRSync_Flg = lrSync;
            s.Input_Selector = 5;
            s.Input_Gain_L = 3;
            s.Input_Gain_R = 21;
            s.Volume_control_L = 9;
            s.Volume_control_R = 10;
            s.Tone_Treble_L = 5;
            s.Tone_Treble_R = 6;
            s.Tone_Base_L = 0;
            s.Tone_Base_R = 12;
            s.Fader_LFOUT = 1;
            s.Fader_LROUT = 2;
            s.Fader_RFOUT = 3;
            s.Fader_RROUT = 4;
            return s;
        }

        private const string Apart =
            "00000000" + "00000" +
            "11" +        // soft mute time 3
            "01" +        // testing 1
            "0" + "1" +   // mute 0, soft mute 1
            "10" + "00" + // zero-cross timer 2, fixed zeros
            "0" + "1" +   // zero-cross auto detection 0, detection 1
            "0" + "1" +   // zero-cross 0, loudness 1
            "000100" +    // fader RR 4
            "000011" +    // fader RF 3
            "000010" +    // fader LR 2
            "000001" +    // fader LF 1
            "0110" +      // bass R 12 -> 6
            "1110" +      // bass L 0 -> 14
            "0000" +      // treble R 6 -> 0
            "1001" +      // treble L 5 -> 9
            "00000000" +  // volume R 10 -> 0
            "01111111" +  // volume L 9 -> 127
            "10101" +     // gain R 21
            "00011" +     // gain L 3
            "101";        // input selector 5

        private static SAVE_DATA ApartWithFlags()
        {
            SAVE_DATA s = Settings(0);
            s.Laudness_Control = 1;
            s.ZeroCrossControl_Detection = 1;
            s.ZeroCrossControl_Timer = 2;
            s.SoftMute_Control = 1;
            s.Testing_Mode = 1;
            s.SoftMute_SettingTime = 3;
            return s;
        }

        [Fact]
        public void IndependentModeWritesEachFieldInItsOwnSlot()
        {
            Assert.Equal(Apart, ApartWithFlags().getbit);
        }

        [Fact]
        public void MirroredModeWritesLeftValuesIntoBothSlots()
        {
            string defaults = new string('0', 67) +
                "01000110" + "01000110" + // volume 80 -> 70, right and left
                new string('0', 13);      // gains and selector; tone 6 -> 0 sits in the zeros above
            Assert.Equal(96, defaults.Length);
            Assert.Equal(defaults, new SAVE_DATA().getbit);

            string mirrored = new string('0', 27) +
                "000010" + "000001" +     // fader RR, RF slots take LR 2, LF 1
                "000010" + "000001" +     // fader LR 2, LF 1
                "1110" + "1110" +         // bass 0 -> 14, right and left
                "1001" + "1001" +         // treble 5 -> 9
                "01111111" + "01111111" + // volume 9 -> 127
                "00011" + "00011" +       // gain 3
                "101";                    // input selector 5
            Assert.Equal(mirrored, Settings(1).getbit);
        }

        [Fact]
        public void DivisionSplitsTheWordLowestByteFirst()
        {
            byte[] expected =
            {
                0x1D, 0xF5, 0x0F, 0x20, 0xC1, 0x2D, 0x10, 0x06, 0xA2, 0xB0, 0x06, 0x00
            };
            Assert.Equal(expected, ApartWithFlags().Division());
        }

        [Fact]
        public void CloneKeepsItsValuesWhenTheOriginalChanges()
        {
            SAVE_DATA original = ApartWithFlags();
            SAVE_DATA copy = original.Clone();
            Assert.Equal(Apart, copy.getbit);

            original.LRSync_Flg = 1;
            original.Volume_control_L = 20;
            Assert.NotEqual(Apart, original.getbit);
            Assert.Equal(Apart, copy.getbit);
        }
    }
}
