/*
 * Loads the asset codes.txt once, at construction, into a set of trimmed non-blank lines, so
 * duplicates collapse; CheckCode then answers by exact, case-sensitive lookup and does not trim
 * its argument.
 */
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;

namespace App2
{
    public class BarcodeChecker
    {
        HashSet<string> codes = new HashSet<string>();

        public BarcodeChecker(AssetManager assets)
        {
            using (var reader = new StreamReader(assets.Open("codes.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        codes.Add(line.Trim());
                }
            }
        }

        public bool CheckCode(string code)
        {
            return codes.Contains(code);
        }
    }
}
