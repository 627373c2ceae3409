/*
 * Reads the tab-separated snip_zombie_weapon text resource into rows of weapon stats, prices and
 * display values. The first line is skipped as a header, and each later line with at least 23
 * fields becomes one WeaponTableDataRow, read in a fixed column order.
 */
using UnityEngine;
using System.Collections.Generic;

public  class WeaponTableData{
	public  class WeaponTableDataRow{
		public string id;
		public string name;
		public string showName;
		public int level;
		public int damage;
		public double acc;
		public double fireRate;
		public double reloadRate;
		public int ammo;
		public int gold;
		public int cash;
		public int unlockGold;
		public int unlockCash;
		public int unlockLevel;
		public double Rdamage;
		public double RfireRate;
		public double RreloadRate;
		public double Rammo;
		public double Racc;
		public string description;
		public int pricePerClip;
		public int buyClipCount;
		public string feature;
	}

    public WeaponTableDataRow[] rows = null;
    private string fileName = "snip_zombie_weapon";
    public WeaponTableData()
    {
        TextAsset txt = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        string[] lines = txt.text.Split('\n');

        // A file of two lines or fewer leaves rows as null rather than an empty array.
        if(lines.Length <= 2)
        {
            return;
        }

        List<WeaponTableDataRow> tdrs = new List<WeaponTableDataRow>();
        for(int i = 1;i<lines.Length;i++)
        {
            WeaponTableDataRow tdr = new WeaponTableDataRow();
            string temp = lines[i];
            string[] words = temp.Trim().Split('\t');
            // Rows with fewer than 23 fields are logged and skipped, and extra fields are ignored.
            // Trim runs before Split, so a blank trailing column is stripped away and that row is
            // skipped too.
            if(words.Length < 23)
            {
                Debug.LogError("Error words length:" + temp + " index:" + i);
            }
            else
            {
                // The file's column order is not the field order: cash comes before gold,
                // unlockCash before unlockGold, and Racc before RfireRate.
                int index = 0;
		        tdr.id						=words[index++];
		        tdr.name						=words[index++];
		        tdr.showName					=words[index++];
		        // Integers are parsed with the current culture, while doubles use the invariant
		        // culture so that a value like 0.5 parses the same on any device. A malformed
		        // number throws and ends the constructor.
		        tdr.level						=int.Parse(words[index++]);
		        tdr.damage					=int.Parse(words[index++]);
		        tdr.acc						=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.fireRate					=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.reloadRate				=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.ammo						=int.Parse(words[index++]);
		        tdr.cash						=int.Parse(words[index++]);
		        tdr.gold						=int.Parse(words[index++]);
		        tdr.unlockCash				=int.Parse(words[index++]);
		        tdr.unlockGold				=int.Parse(words[index++]);
		        tdr.unlockLevel				=int.Parse(words[index++]);
		        tdr.Rdamage					=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.Racc						=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.RfireRate					=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.RreloadRate				=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.Rammo						=double.Parse(words[index++], System.Globalization.CultureInfo.InvariantCulture);
		        tdr.description				=words[index++];
		        tdr.pricePerClip				=int.Parse(words[index++]);
		        tdr.buyClipCount				=int.Parse(words[index++]);
		        tdr.feature = words[index++];

                tdrs.Add(tdr);

            }
        }

        rows = tdrs.ToArray();
    }
}
