using System.IO;

namespace FlashMAX.Tests
{
    // Simulated cards for the welrobex.dll stand-in: a card's lines for a state file, and what the
    // stand-in wrote back to it.
    public class SimulatedCards
    {
        // A card at PCI bus gw + 4; its keys are given as "key = value; key = value".
        protected static string Card(int gw, string keys)
        {
            return string.Format("[card]\ngw = {0}\nbus = {1}\n{2}\n", gw, gw + 4, keys.Replace("; ", "\n"));
        }

        // The value of a key of the card at this place in the state file.
        protected static string State(UiDriver tool, int place, string key)
        {
            // It stays -1 until the first "[card]" line, so keys written before any card belong to
            // none.
            int card = -1;
            foreach (string line in File.ReadAllLines(tool.StatePath))
            {
                if (line.Trim() == "[card]")
                    card++;
                else if (card == place && line.StartsWith(key + " = "))
                    return line.Substring(key.Length + 3);
            }
            // Null when the file has fewer cards or the card lacks the key.
            return null;
        }
    }
}
