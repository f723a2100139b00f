/*
 * Builds and caches a map from integer paper codes to media-size option names. Standard codes come
 * from the private MediaSizeDMValues enum, each mapped to psk: plus the member name. Options whose
 * names start with lorriria get codes from the band between DMPAPER_FORCECUSTOM_MIN and
 * DMPAPER_FORCECUSTOM_MAX: ordinary ones count down from the top and UserForm ones count up from
 * the bottom. The result is held in static fields and rebuilt only when the joined list of option
 * names changes.
 */
using System.Collections.Generic;
using System.Linq;
using Vallania.PrintSchema.ViewModels;

namespace Vallania.PrintSchema
{
    public class MediaSizeDMMapping
    {
        /// <summary>
        /// Inclusive bounds of the band for custom options. From 448 through 511 there are 64
        /// codes, shared by the two counters below.
        /// </summary>
        public static readonly int DMPAPER_FORCECUSTOM_MAX = 511;
        public static readonly int DMPAPER_FORCECUSTOM_MIN = 448;

        /// <summary>
        /// Cache shared across calls: the last built map, and the space-joined option names it was
        /// built from.
        /// </summary>
        static Dictionary<int, string> m_DMPapers = null;
        static string m_DMOptionNames = null;
        /// <summary>
        /// Returns the cached dictionary itself, so calls made with the same option names get the
        /// same object.
        /// </summary>
        public static Dictionary<int, string> GetDMValPaperMapping(IStringIndexedList<IOptionViewModel> options)
        {
            // Example: options psk:ISOA4 and lorriria:Foo give the key "psk:ISOA4 lorriria:Foo".
            // Reordering, adding or renaming an option changes the key and forces a rebuild.
            string optionNames = string.Join(" ", options.Select(x => x.Name));
            if (m_DMPapers == null || m_DMOptionNames != optionNames)
            {
                m_DMOptionNames = optionNames;
                m_DMPapers = new Dictionary<int, string>();

                //based on MediaSize option, map the DM Papers through the predefined enum
                foreach (var dmPaperVal in System.Enum.GetValues(typeof(MediaSizeDMValues)))
                {
                    // Enum.GetValues yields the members in order of value, and ToString gives the
                    // member name, so code 9 maps to psk:ISOA4. Codes with no member, such as 2,
                    // get no entry.
                    m_DMPapers.Add((int)dmPaperVal, "psk:" + dmPaperVal.ToString());
                }

                //add custom media options (not namespaced by the psk)
                var customOptions = options.Where(x => x.Name.StartsWith("lorriria") && !x.Name.StartsWith("lorriria:UserForm"));
                if (customOptions.Count() > 0)
                {
                    // Counts down in list order: the first custom option gets 511, the second 510,
                    // and so on.
                    var dmPaper = DMPAPER_FORCECUSTOM_MAX;

                    foreach (var opt in customOptions)
                    {
                        m_DMPapers.Add(dmPaper, opt.Name);
                        dmPaper--;
                    }
                }

                //add custom user forms
                var userForms = options.Where(x => x.Name.StartsWith("lorriria:UserForm"));
                if (userForms.Count() > 0)
                {
                    // Counts up in list order: the first user form gets 448, the second 449.
                    // Dictionary.Add throws ArgumentException on a duplicate key, so the custom
                    // options and user forms together must not exceed the 64 codes of the band.
                    var dmPaper = DMPAPER_FORCECUSTOM_MIN;
                    foreach (var userform in userForms)
                    {
                        m_DMPapers.Add(dmPaper, userform.Name);
                        dmPaper++;
                    }
                }
            }

            return m_DMPapers;
        }

        /// <summary>
        /// Member values are the paper codes and member names are the local part after psk:. Values
        /// skipped in the numbering are codes that stay unmapped.
        /// </summary>
        enum MediaSizeDMValues
        {
            NorthAmericaLetter = 1,
            NorthAmericaTabloid = 3,
            NorthAmericaLegal = 5,
            NorthAmericaStatement = 6,
            NorthAmericaExecutive = 7,
            ISOA3 = 8,
            ISOA4 = 9,
            ISOA5 = 11,
            JISB4 = 12,
            JISB5 = 13,
            OtherMetricFolio = 14,
            NorthAmericaQuarto = 15,
            NorthAmerica10x14 = 16,
            NorthAmerica11x17 = 17,
            NorthAmericaNote = 18,
            NorthAmericaNumber9Envelope = 19,
            NorthAmericaNumber10Envelope = 20,
            NorthAmericaNumber11Envelope = 21,
            NorthAmericaNumber12Envelope = 22,
            NorthAmericaNumber14Envelope = 23,
            NorthAmericaCSheet = 24,
            NorthAmericaDSheet = 25,
            NorthAmericaESheet = 26,
            ISODLEnvelope = 27,
            ISOC5Envelope = 28,
            ISOC3Envelope = 29,
            ISOC4Envelope = 30,
            ISOC6Envelope = 31,
            ISOC6C5Envelope = 32,
            ISOB4Envelope = 33,
            ISOB5Envelope = 34,
            ISOB6Envelope = 35,
            OtherMetricItalianEnvelope = 36,
            NorthAmericaMonarchEnvelope = 37,
            NorthAmericaPersonalEnvelope = 38,
            NorthAmericaFanfold = 39,
            NorthAmericaGermanStandardFanfold = 40,
            NorthAmericaGermanLegalFanfold = 41,
            ISOB4 = 42,
            JapanHagakiPostcard = 43,
            NorthAmerica9x11 = 44,
            NorthAmerica10x11 = 45,
            NorthAmerica15x11 = 46,
            OtherMetricInviteEnvelope = 47,
            NorthAmericaLetterExtra = 50,
            NorthAmericaLegalExtra = 51,
            NorthAmericaTabloidExtra = 52,
            ISOA4Extra = 53,
            NorthAmericaSuperA = 57,
            NorthAmericaSuperB = 58,
            NorthAmericaLetterPlus = 59,
            OtherMetricA4Plus = 60,
            ISOA3Extra = 63,
            ISOA5Extra = 64,
            ISOB5Extra = 65,
            ISOA2 = 66,
            JapanDoubleHagakiPostcard = 69,
            ISOA6 = 70,
            JapanKaku2Envelope = 71,
            JapanKaku3Envelope = 72,
            JapanChou3Envelope = 73,
            JapanChou4Envelope = 74,
            NorthAmericaLetterRotated = 75,
            ISOA3Rotated = 76,
            ISOA4Rotated = 77,
            ISOA5Rotated = 78,
            JISB4Rotated = 79,
            JISB5Rotated = 80,
            JapanHagakiPostcardRotated = 81,
            JapanDoubleHagakiPostcardRotated = 82,
            ISOA6Rotated = 83,
            JapanKaku2EnvelopeRotated = 84,
            JapanKaku3EnvelopeRotated = 85,
            JapanChou3EnvelopeRotated = 86,
            JapanChou4EnvelopeRotated = 87,
            JISB6 = 88,
            JISB6Rotated = 89,
            JapanYou4Envelope = 91,
            JapanYou4EnvelopeRotated = 92,
            PRC16K = 93,
            PRC32K = 94,
            PRC32KBig = 95,
            PRC1Envelope = 96,
            PRC2Envelope = 97,
            PRC3Envelope = 98,
            PRC4Envelope = 99,
            PRC5Envelope = 100,
            PRC6Envelope = 101,
            PRC7Envelope = 102,
            PRC8Envelope = 103,
            PRC9Envelope = 104,
            PRC10Envelope = 105,
            PRC16KRotated = 106,
            PRC32KRotated = 107,
            PRC32KBigRotated = 108,
            PRC1EnvelopeRotated = 109,
            PRC2EnvelopeRotated = 110,
            PRC3EnvelopeRotated = 111,
            PRC4EnvelopeRotated = 112,
            PRC5EnvelopeRotated = 113,
            PRC6EnvelopeRotated = 114,
            PRC7EnvelopeRotated = 115,
            PRC8EnvelopeRotated = 116,
            PRC9EnvelopeRotated = 117,
            PRC10EnvelopeRotated = 118
        }
    }
}
