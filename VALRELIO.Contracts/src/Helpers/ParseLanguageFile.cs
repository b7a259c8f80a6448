/*
 * Reads a word-test language file into twenty WmtQ questions. GetQs picks the text encoding from
 * the language name, then reads twenty lines. Each line gives a prompt, eight choice words and the
 * one-based positions of the six named roles, and falls back to GetDefaultIndices when the
 * positions are omitted. Up to four further lines, read in order, set which side the prompt and
 * the target appear on. GetEncoding and GetCulture map a language name to an Encoding and a
 * CultureInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;
using System.Text.RegularExpressions;
using System.Windows;
using System.Text;
using System.Globalization;
using System.Reflection;
using log4net;

namespace VALRELIO.Contracts.Helpers
{
    public static partial class ParseLanguageFile
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static ObservableCollection<WmtQ> GetQs(string Language, string InputFilePath = @"F:\Neuro Office\VALRELIO-MVVM-Plugins\wmt\wmt\Language Files\Originals\EnglishWords.wmt")
        {
            // Indexed by question line i; each entry supplies the positions appended to a line
            // that has only nine tokens.
            var qDefault = GetDefaultIndices();

            ObservableCollection<WmtQ> qsToReturn = new ObservableCollection<WmtQ>();

            try
            {
                var culture = GetCulture(Language);
                var encoding = GetEncoding(Language);

                // Any exception from here on, including a missing file, is caught below and turns
                // into an empty collection rather than null.
                using (var sr = new StreamReader(InputFilePath, encoding))
                {
                    ObservableCollection<WmtQ> loadedQs = new ObservableCollection<WmtQ>();

                    var sLine = sr.ReadLine();
                    List<string[]> wordsRead = new List<string[]>();

                    // Splits on a space only when an even number of double quotes follows it, so a
                    // quoted phrase such as "ice cream" stays one token.
                    var DefineWords = new Regex(@"[ ](?=(?:[^""]*""[^""]*"")*[^""]*$)", RegexOptions.Multiline | RegexOptions.CultureInvariant);
                    string[] lineWords;

                    // Exactly twenty question lines are read. If the file ends early, sLine is
                    // null and Regex.Replace throws, which lands in the catch and returns an empty
                    // collection.
                    for (int i = 0; i < 20; i++)
                    {
                        sLine = Regex.Replace(sLine, @"\t", " ");
                        var lineList = DefineWords.Split(sLine).Where(s => s != string.Empty).ToList();
                        // A line must hold nine tokens (the prompt plus eight words) or sixteen
                        // (those plus the positions and one more token). Anything else shows a
                        // message and returns null, unlike the exception path.
                        if ((lineList.Count != 9) && (lineList.Count != 16))
                        {
                            MessageBox.Show("Error - Did not parse the line to 9 different words");
                            return null;
                        }
                        // For a nine-token line the default positions for this question are
                        // appended, so the role lookups below find their numbers from token 9
                        // onward.
                        if (lineList.Count < 10)
                        {
                            foreach (var item in qDefault[i])
                            {
                                lineList.Add(item.ToString());
                            }
                        }
                        lineWords = lineList.ToArray();

                        for (int j = 0; j < lineWords.Length; j++)
                        {
                            lineWords[j] = lineWords[j].Replace("\"", "");
                        }

                        var namedWordPositions = new List<int>();

                        // namedWordPositions holds the six one-based positions already taken by a
                        // role, so the extras loops can skip them.
                        if (lineWords.Length >= 15)
                        {
                            for (int e = 9; e < 15; e++)
                            {
                                namedWordPositions.Add(Int32.Parse(lineWords[e]));
                            }
                        }

                        var q = new WmtQ
                        {
                            QNum = i + 1
                        };

                        q.Prompt = new WmtQItem(lineWords[0], WmtQItemType.Prompt);
                        // Positions are one-based over the whole token array, so position 2 is
                        // lineWords[1], the first choice word. A non-numeric token makes
                        // Int32.Parse throw into the catch.
                        q.Target = new WmtQItem(lineWords[Int32.Parse(lineWords[9]) - 1], WmtQItemType.Target);
                        q.Bizarre = new WmtQItem(lineWords[Int32.Parse(lineWords[10]) - 1], WmtQItemType.Bizarre);
                        q.Foil = new WmtQItem(lineWords[Int32.Parse(lineWords[11]) - 1], WmtQItemType.Foil);
                        q.TFoil = new WmtQItem(lineWords[Int32.Parse(lineWords[12]) - 1], WmtQItemType.TFoil);
                        q.DFoil = new WmtQItem(lineWords[Int32.Parse(lineWords[13]) - 1], WmtQItemType.DFoil);
                        q.DTFoil = new WmtQItem(lineWords[Int32.Parse(lineWords[14]) - 1], WmtQItemType.DTFoil);

                        // ind walks the choice words lineWords[1..8], where index ind is position
                        // ind + 1, and Extra1 is the first unnamed word. Example: with named
                        // positions 2 to 7, indexes 1 to 6 are skipped and Extra1 is lineWords[7].
                        int ind = 1;
                        while (ind < 9)
                        {
                            if (namedWordPositions.Contains(ind + 1))
                            {
                                ind++;
                                continue;
                            }
                            q.Extra1 = new WmtQItem(lineWords[ind], WmtQItemType.Extra1);
                            ind++;
                            break;
                        }

                        // Continues after Extra1 and assigns every remaining unnamed word to
                        // Extra2, so the last one wins; in the example above that is lineWords[8].
                        while (ind < 9)
                        {
                            if (!namedWordPositions.Contains(ind + 1))
                            {
                                q.Extra2 = new WmtQItem(lineWords[ind], WmtQItemType.Extra2);
                            }
                            ind++;
                        }

                        // Sets each role's MCIndex to the zero-based slot of its word among the
                        // eight choices by matching text; for example, a target at lineWords[3]
                        // gets MCIndex 2. If one word appears under two roles, only the role
                        // earliest in this chain gets that slot.
                        for (int j = 1; j <= 9; j++)
                        {
                            if (q.Target.Item.Equals(lineWords[j]))
                            {
                                q.Target.MCIndex = j - 1;
                            }
                            else if (q.Foil.Item.Equals(lineWords[j]))
                            {
                                q.Foil.MCIndex = j - 1;
                            }
                            else if (q.DFoil.Item.Equals(lineWords[j]))
                            {
                                q.DFoil.MCIndex = j - 1;
                            }
                            else if (q.TFoil.Item.Equals(lineWords[j]))
                            {
                                q.TFoil.MCIndex = j - 1;
                            }
                            else if (q.DTFoil.Item.Equals(lineWords[j]))
                            {
                                q.DTFoil.MCIndex = j - 1;
                            }
                            else if (q.Bizarre.Item.Equals(lineWords[j]))
                            {
                                q.Bizarre.MCIndex = j - 1;
                            }
                            else if (q.Extra1.Item.Equals(lineWords[j]))
                            {
                                q.Extra1.MCIndex = j - 1;
                            }
                            else if (q.Extra2.Item.Equals(lineWords[j]))
                            {
                                q.Extra2.MCIndex = j - 1;
                            }
                        }

                        wordsRead.Add(lineWords);
                        loadedQs.Add(q);
                        sLine = sr.ReadLine();
                    }

                    // Questions were added with QNum 1 to 20 in order, so this sort keeps that
                    // order and produces a new collection.
                    loadedQs = loadedQs.OrderBy(q => q.QNum).ToObservableCollection();
                    //remaining lines give which side is which

                    if (sLine != null)
                    {
                        // x is the question being filled and carries across all four lines, while
                        // token parity restarts on each line. Even tokens set the prompt side; odd
                        // tokens set the target side and then advance x. Example: a line "W F F W"
                        // makes question x prompt-left and target-right, then question x+1
                        // prompt-right and target-left.
                        int x = 0;
                        for (int i = 0; i < 4 && sLine != null; i++)
                        {
                            sLine = Regex.Replace(sLine, @"\t", " ");
                            lineWords = DefineWords.Split(sLine).Where(s => s != string.Empty).ToArray();

                            for (int j = 0; j < lineWords.Length; j++)
                            {
                                lineWords[j] = lineWords[j].Replace("\"", "");

                                // Tokens beyond the twentieth pair are ignored.
                                if (x < loadedQs.Count)
                                {
                                    if (j % 2 == 0)
                                    {
                                        // Only "W" and "F" change a flag; any other token leaves
                                        // it as it was but still counts toward pairing.
                                        if (lineWords[j].Equals("W"))
                                        {
                                            loadedQs[x].IsPromptLeft = true;
                                        }
                                        else if (lineWords[j].Equals("F"))
                                        {
                                            loadedQs[x].IsPromptLeft = false;
                                        }
                                    }
                                    else
                                    {
                                        if (lineWords[j].Equals("W"))
                                        {
                                            loadedQs[x].IsTargetLeft = true;
                                        }
                                        else if (lineWords[j].Equals("F"))
                                        {
                                            loadedQs[x].IsTargetLeft = false;
                                        }
                                        x++;
                                    }
                                }
                            }
                            sLine = sr.ReadLine();
                        }
                    }
                    qsToReturn = loadedQs;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown, then an empty collection is returned, so callers
                // see null only for a wrongly sized line.
                Log.Error("Error getting Q's", ex);
                MessageBox.Show("Error: " + ex.Message + "\r\n" + ex.InnerException);
                qsToReturn = new ObservableCollection<WmtQ>();
            }
            return qsToReturn;
        }

        /// <summary>
        /// Returns UTF-8 for every language except Danish, which uses Encoding.Default, the
        /// system's ANSI code page; cases with no assignment keep the UTF-8 set below.
        /// </summary>
        public static Encoding GetEncoding(string lang)
        {
            Encoding enc = Encoding.UTF8;

            switch (lang)
            {
                case "Arabic":
                    break;
                case "Danish":
                    enc = Encoding.Default;
                    break;
                case "Dutch":
                    enc = Encoding.UTF8;
                    break;
                case "English":
                    enc = Encoding.UTF8;
                    break;
                case "Farsi":
                    break;
                case "French":
                    enc = Encoding.UTF8;
                    break;
                case "German":
                    enc = Encoding.UTF8;
                    break;
                case "Greek":
                    break;
                case "Hebrew":
                    enc = Encoding.UTF8;
                    break;
                case "Italian":
                    enc = Encoding.UTF8;
                    break;
                case "Japanese":
                    enc = Encoding.UTF8;
                    break;
                case "Mandarin":
                    enc = Encoding.UTF8;
                    break;
                case "Portuguese":
                    enc = Encoding.UTF8;
                    break;
                case "Punjabi":
                    break;
                case "Russian":
                    break;
                case "Spanish":
                    enc = Encoding.UTF8;
                    break;
                case "Turkish":
                    enc = Encoding.UTF8;
                    break;
                default:
                    enc = Encoding.UTF8;
                    break;
            }
            return enc;
        }

        /// <summary>
        /// Maps a language name to a specific culture, or to the invariant culture for any unlisted
        /// name; the name match is exact and case-sensitive. A culture the system does not support
        /// throws CultureNotFoundException.
        /// </summary>
        public static CultureInfo GetCulture(string lang)
        {
            CultureInfo culture = CultureInfo.InvariantCulture;

            switch (lang)
            {
                case "Arabic":
                    culture = new CultureInfo("ar-EG");
                    break;
                case "Danish":
                    culture = new CultureInfo("da-DK");
                    break;
                case "Dutch":
                    culture = new CultureInfo("nl-NL");
                    break;
                case "English":
                    culture = new CultureInfo("en-US");
                    break;
                case "Farsi":
                    culture = new CultureInfo("fa-IR");
                    break;
                case "French":
                    culture = new CultureInfo("fr-CA");
                    break;
                case "German":
                    culture = new CultureInfo("de-DE");
                    break;
                case "Greek":
                    culture = new CultureInfo("el-GR");
                    break;
                case "Hebrew":
                    culture = new CultureInfo("he-IL");
                    break;
                case "Italian":
                    culture = new CultureInfo("it-IT");
                    break;
                case "Japanese":
                    culture = new CultureInfo("ja-JP");
                    break;
                case "Mandarin":
                    culture = new CultureInfo("zh-CHT");
                    break;
                case "Portuguese":
                    culture = new CultureInfo("pt-PT");
                    break;
                case "Punjabi":
                    culture = new CultureInfo("pa-IN");
                    break;
                case "Russian":
                    culture = new CultureInfo("ru-RU");
                    break;
                case "Spanish":
                    culture = new CultureInfo("es-MX");
                    break;
                case "Turkish":
                    culture = new CultureInfo("tr-TR");
                    break;
                default:
                    culture = CultureInfo.InvariantCulture;
                    break;
            }
            return culture;
        }
    }
}
