/*
 * Holds a set of UInt16 channel settings and encodes them as a 96-character string of '0' and '1'
 * digits, then as 12 bytes. The public properties store raw values without checks. datastring
 * encodes the fields one at a time, each in front of the previous ones, so the first field written
 * (InputSelector) ends up in the last three characters. Division reads that string through getbit
 * and packs it eight characters at a time into a byte array in reverse order, so the lowest-order
 * bits land in byte 0. CloneHelper makes a deep copy through a serializer round trip.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace LV3313
{
    [Serializable]
    public class SAVE_DATA
    {
        /// <summary>
        /// Working buffer for the encoded string. datastring replaces it on every call, so between
        /// calls it only holds the most recent encoding.
        /// </summary>
        private string data;

        /// <summary>
        /// Zero encodes left and right values into their own slots. Any other value writes the
        /// left-channel gain, volume, tone and front/rear fader values into the right-channel slots
        /// too, and the right-channel fields are ignored.
        /// </summary>
        private UInt16 LR_Sync;

        private UInt16 InputSelector;

        private UInt16 InputGain_L;
        private UInt16 InputGain_R;

        private UInt16 Volume_L;
        private UInt16 Volume_R;

        private UInt16 ToneTreble_L;
        private UInt16 ToneTreble_R;

        private UInt16 ToneBase_L;
        private UInt16 ToneBase_R;

        private UInt16 FaderLF;
        private UInt16 FaderLR;
        private UInt16 FaderRF;
        private UInt16 FaderRR;

        /// <summary>
        /// Laudness, ZeroCross, the two detection flags, SoftMute and Mute are joined to the string
        /// as decimal text, not padded binary. Each must be 0 or 1 to fill exactly one bit
        /// position.
        /// </summary>
        private UInt16 Laudness;
        private UInt16 ZeroCross;

        private UInt16 ZeroCrossDetection;
        private UInt16 ZeroCrossAutoDetection;
        private UInt16 ZeroCrossTimer;

        private UInt16 SoftMute;
        private UInt16 Mute;
        private UInt16 Testing;
        private UInt16 SoftMuteTime;

        /// <summary>
        /// With these defaults, every volume slot encodes as code 70 (80 - 10) and every tone slot
        /// as code 0 (6 - 6). Sync is on, so left values fill the right slots.
        /// </summary>
        public SAVE_DATA()
        {
            data = "";
            LR_Sync = 1;
            InputSelector = 0;
            InputGain_L = 0;
            InputGain_R = 0;
            Volume_L = 80;
            Volume_R = 80;
            ToneTreble_L = 6;
            ToneTreble_R = 6;
            ToneBase_L = 6;
            ToneBase_R = 6;
            FaderLF = 0;
            FaderLR = 0;
            FaderRF = 0;
            FaderRR = 0;
            Laudness = 0;
            ZeroCross = 0;
            ZeroCrossDetection = 0;
            ZeroCrossAutoDetection = 0;
            ZeroCrossTimer = 0;
            SoftMute = 0;
            Mute = 0;
            Testing = 0;
            SoftMuteTime = 0;
        }

        /// <summary>
        /// The serializer writes and reads back every field, so the copy shares no state with this
        /// object.
        /// </summary>
        public SAVE_DATA Clone()
        {
            return CloneHelper.Clone<SAVE_DATA>(this);
        }

        /// <summary>
        /// Reads a string of binary digits, most significant first, and adds 2^(Length-1-i) for
        /// each character that is not '0'. Example: "00010110" gives 16 + 4 + 2 = 22. An empty
        /// string gives 0.
        /// </summary>
        private int b2d(string bin)
        {
            int i;
            int ret = 0;
            for (i = 0; i < bin.Length; i++)
            {
                if (bin.Substring(i, 1) != "0")
                {
                    ret = ret + (int)Math.Pow(2, bin.Length - 1 - i);
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds the binary digits of Value, lowest bit first, by putting each new digit in front.
        /// Example: Value 5, Len 4 tests bits 1, 2 and 4, builds "1", "01", "101", then pads to
        /// "0101".
        /// </summary>
        private string Convert10to2(UInt16 Value, int Len)
        {
            UInt16 i = 0;
            string s = "";

            // The loop stops at the first power of two above Value, so Value 0 gives an empty
            // string that PadLeft turns into Len zeros.
            while (Value >= Math.Pow(2, i))
            {
                if ((Value & (int)(Math.Pow(2, i))) != 0)
                {
                    s = "1" + s;
                }
                else
                {
                    s = "0" + s;
                }
                i++;
            }

            // PadLeft never shortens. A value wider than Len keeps all its digits, which makes the
            // full string longer and shifts every later field.
            s = s.PadLeft(Len, '0');

            return s;
        }


        /// <summary>
        /// Lays out 3 + 5 + 5 + 8 + 8 + 4×4 + 6×4 + 1 + 1 + 1 + 1 + 2 + 2 + 1 + 1 + 2 + 2 + 5 + 8 =
        /// 96 characters when every value fits its width. From the start of the string: 13 zeros,
        /// SoftMuteTime, Testing, Mute, SoftMute, ZeroCrossTimer, two zeros, AutoDetection,
        /// Detection, ZeroCross, Laudness, faders RR/RF/LR/LF, tone and volume pairs (right before
        /// left), gains R then L, and the selector.
        /// </summary>
        private string datastring()
        {
            if (LR_Sync == 0)
            {
                // Starts a new string, so nothing from an earlier encoding carries over.
                data = Convert10to2(InputSelector, 3);

                data = Convert10to2(InputGain_L, 5) + data;
                data = Convert10to2(InputGain_R, 5) + data;

                // Volumes 0–9 map to codes 118–127, and volumes 10 and up map to volume minus 10.
                // Example: 3 gives 121 ("01111001") and 80 gives 70 ("01000110"). The subtraction
                // runs only when the volume is at least 10, so the cast never sees a negative
                // number.
                if (Volume_L < 10)
                {
                    data = Convert10to2((UInt16)(118 + Volume_L), 8) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(Volume_L - 10), 8) + data;
                }


                if (Volume_R < 10)
                {
                    data = Convert10to2((UInt16)(118 + Volume_R), 8) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(Volume_R - 10), 8) + data;
                }

                // Tone values 0–5 map to codes 14 down to 9, and values from 6 up map to value
                // minus 6. Example: 2 gives 12 ("1100") and 6 gives 0 ("0000").
                if (ToneTreble_L < 6)
                {
                    data = Convert10to2((UInt16)(14 - ToneTreble_L), 4) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(ToneTreble_L - 6), 4) + data;
                }

                if (ToneTreble_R < 6)
                {
                    data = Convert10to2((UInt16)(14 - ToneTreble_R), 4) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(ToneTreble_R - 6), 4) + data;
                }

                if (ToneBase_L < 6)
                {
                    data = Convert10to2((UInt16)(14 - ToneBase_L), 4) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(ToneBase_L - 6), 4) + data;
                }

                if (ToneBase_R < 6)
                {
                    data = Convert10to2((UInt16)(14 - ToneBase_R), 4) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(ToneBase_R - 6), 4) + data;
                }

                // Because each field goes in front of the last, the four faders end up in the
                // string in the order RR, RF, LR, LF.
                data = Convert10to2(FaderLF, 6) + data;
                data = Convert10to2(FaderLR, 6) + data;
                data = Convert10to2(FaderRF, 6) + data;
                data = Convert10to2(FaderRR, 6) + data;

                // Adding a UInt16 to a string joins its decimal text, so 0 adds "0" and 1 adds
                // "1".
                data = Laudness + data;

                data = ZeroCross + data;

                data = ZeroCrossDetection + data;
                data = ZeroCrossAutoDetection + data;

                // Two fixed zero bits between AutoDetection and ZeroCrossTimer.
                data = "00" + data;

                data = Convert10to2(ZeroCrossTimer, 2) + data;

                data = SoftMute + data;
                data = Mute + data;

                data = Convert10to2(Testing, 2) + data;
                data = Convert10to2(SoftMuteTime, 2) + data;

                // Together with the next eight zeros, these pad the layout to 96 characters. As a
                // result, byte 11 from Division is always 0.
                data = "00000" + data;

                data = "00000000" + data;
            }
            else
            {
                // Same layout as the unsynchronized branch, but every right-channel slot is filled
                // from the left-channel field.
                data = Convert10to2(InputSelector, 3);

                data = Convert10to2(InputGain_L, 5) + data;
                // The right gain slot takes InputGain_L. InputGain_R is not read on this path.
                data = Convert10to2(InputGain_L, 5) + data;

                if (Volume_L < 10)
                {
                    data = Convert10to2((UInt16)(118 + Volume_L), 8) + data;
                    data = Convert10to2((UInt16)(118 + Volume_L), 8) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(Volume_L - 10), 8) + data;
                    data = Convert10to2((UInt16)(Volume_L - 10), 8) + data;
                }


                if (ToneTreble_L < 6)
                {
                    data = Convert10to2((UInt16)(14 - ToneTreble_L), 4) + data;
                    data = Convert10to2((UInt16)(14 - ToneTreble_L), 4) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(ToneTreble_L - 6), 4) + data;
                    data = Convert10to2((UInt16)(ToneTreble_L - 6), 4) + data;
                }


                if (ToneBase_L < 6)
                {
                    data = Convert10to2((UInt16)(14 - ToneBase_L), 4) + data;
                    data = Convert10to2((UInt16)(14 - ToneBase_L), 4) + data;
                }
                else
                {
                    data = Convert10to2((UInt16)(ToneBase_L - 6), 4) + data;
                    data = Convert10to2((UInt16)(ToneBase_L - 6), 4) + data;
                }

                data = Convert10to2(FaderLF, 6) + data;
                data = Convert10to2(FaderLR, 6) + data;
                // The RF slot gets FaderLF and the RR slot gets FaderLR, so the right faders copy
                // the left ones.
                data = Convert10to2(FaderLF, 6) + data;
                data = Convert10to2(FaderLR, 6) + data;

                data = Laudness + data;

                data = ZeroCross + data;

                data = ZeroCrossDetection + data;
                data = ZeroCrossAutoDetection + data;

                data = "00" + data;

                data = Convert10to2(ZeroCrossTimer, 2) + data;

                data = SoftMute + data;
                data = Mute + data;

                data = Convert10to2(Testing, 2) + data;
                data = Convert10to2(SoftMuteTime, 2) + data;

                data = "00000" + data;

                data = "00000000" + data;
            }

            return data;
        }

        /// <summary>
        /// Nothing is cached: each read runs datastring again and overwrites data.
        /// </summary>
        public String getbit
        {
            get
            {
                return datastring();
            }

        }

        /// <summary>
        /// Splits the encoded string into 8-character groups and turns each group into a byte with
        /// b2d. The first group goes to index 11 and the last to index 0. Fields do not line up
        /// with byte borders: for example, byte 1 holds the five InputGain_R bits above the low
        /// three bits of the left volume code. A string that is not exactly 96 characters makes
        /// Substring or the array index throw.
        /// </summary>
        public byte[] Division()
        {
            int i;
            int cnt = 0;
            byte[] b;

            b = new byte[12];

            String word = getbit;

            for (i = 0; i < word.Length; i += 8)
            {
                // With cnt = 0 the leading eight zeros fill b[11]. With cnt = 11 the selector and
                // left-gain characters fill b[0].
                b[11 - cnt] = (byte)b2d(word.Substring(i, 8));
                cnt++;
            }

            return b;
        }

        /// <summary>
        /// Only tested against zero in datastring, so any nonzero value switches on the copying of
        /// left values into the right slots.
        /// </summary>
        public UInt16 LRSync_Flg
        {
            set
            {
                LR_Sync = value;
            }
            get
            {
                return LR_Sync;
            }
        }

        /// <summary>
        /// None of these setters check ranges. For a 96-character encoding the selector must fit 3
        /// bits, gains 5, faders 6, and the timer, testing and soft-mute time fields 2 each.
        /// </summary>
        public UInt16 Input_Selector
        {
            set
            {
                InputSelector = value;
            }
            get
            {
                return InputSelector;
            }
        }
        public UInt16 Input_Gain_L
        {
            set
            {
                InputGain_L = value;
            }
            get
            {
                return InputGain_L;
            }
        }

        public UInt16 Input_Gain_R
        {
            set
            {
                InputGain_R = value;
            }
            get
            {
                return InputGain_R;
            }
        }

        public UInt16 Volume_control_L
        {
            set
            {
                Volume_L = value;
            }
            get
            {
                return Volume_L;
            }
        }
        public UInt16 Volume_control_R
        {
            set
            {
                Volume_R = value;
            }
            get
            {
                return Volume_R;
            }
        }

        public UInt16 Tone_Treble_L
        {
            set
            {
                ToneTreble_L = value;
            }
            get
            {
                return ToneTreble_L;
            }
        }
        public UInt16 Tone_Treble_R
        {
            set
            {
                ToneTreble_R = value;
            }
            get
            {
                return ToneTreble_R;
            }
        }

        public UInt16 Tone_Base_L
        {
            set
            {
                ToneBase_L = value;
            }
            get
            {
                return ToneBase_L;
            }
        }
        public UInt16 Tone_Base_R
        {
            set
            {
                ToneBase_R = value;
            }
            get
            {
                return ToneBase_R;
            }
        }

        public UInt16 Fader_LFOUT
        {
            set
            {
                FaderLF = value;
            }
            get
            {
                return FaderLF;
            }
        }

        public UInt16 Fader_LROUT
        {
            set
            {
                FaderLR = value;
            }
            get
            {
                return FaderLR;
            }
        }

        public UInt16 Fader_RFOUT
        {
            set
            {
                FaderRF = value;
            }
            get
            {
                return FaderRF;
            }
        }

        public UInt16 Fader_RROUT
        {
            set
            {
                FaderRR = value;
            }
            get
            {
                return FaderRR;
            }
        }

        public UInt16 Laudness_Control
        {
            set
            {
                Laudness = value;
            }
            get
            {
                return Laudness;
            }
        }

        public UInt16 ZeroCross_Control
        {
            set
            {
                ZeroCross = value;
            }
            get
            {
                return ZeroCross;
            }
        }

        public UInt16 ZeroCrossControl_Detection
        {
            set
            {
                ZeroCrossDetection = value;
            }
            get
            {
                return ZeroCrossDetection;
            }
        }

        public UInt16 ZeroCrossControl_AutoDetection
        {
            set
            {
                ZeroCrossAutoDetection = value;
            }
            get
            {
                return ZeroCrossAutoDetection;
            }
        }

        public UInt16 ZeroCrossControl_Timer
        {
            set
            {
                ZeroCrossTimer = value;
            }
            get
            {
                return ZeroCrossTimer;
            }
        }

        public UInt16 SoftMute_Control
        {
            set
            {
                SoftMute = value;
            }
            get
            {
                return SoftMute;
            }
        }

        public UInt16 Mute_Control
        {
            set
            {
                Mute = value;
            }
            get
            {
                return Mute;
            }
        }

        public UInt16 Testing_Mode
        {
            set
            {
                Testing = value;
            }
            get
            {
                return Testing;
            }
        }

        public UInt16 SoftMute_SettingTime
        {
            set
            {
                SoftMuteTime = value;
            }
            get
            {
                return SoftMuteTime;
            }
        }
    }

    public class CloneHelper
    {
        /// <summary>
        /// Serializes target into a memory stream and reads it back as a new instance, which gives
        /// a deep copy of all serialized state.
        /// </summary>
        public static T Clone<T>(T target)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(ms, target);

                // Writing leaves the stream at its end, so it is rewound before reading, or
                // ReadObject would find no data.
                ms.Position = 0;
                return (T)serializer.ReadObject(ms);
            }
        }
    }
}
