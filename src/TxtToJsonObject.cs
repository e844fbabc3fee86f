/*
 * Loads 23 star-separated text tables into dictionaries of JSONObject records, each keyed by its
 * row's first column, and writes edited tables back. On Awake, any table missing from the
 * persistent data folder is copied there from a Resources text asset, encoded first as Base64 and
 * then with each character's nibbles swapped. Every file is then read back, decoded and parsed in
 * FileName order into the dictionary at the same index of JsonDics. UpdateFile runs the reverse
 * path: it rebuilds the table text under a fixed header for the named table, encodes it the same
 * way and overwrites the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class TxtToJsonObject : MonoBehaviour {

    private Dictionary<string, JSONObject> playerCrystalDictionary = new Dictionary<string, JSONObject>();
    /// <summary>
    /// Each table property returns the same dictionary instance for the object's lifetime, and its
    /// setter ignores the assigned value. Reloading clears and refills that instance in place, so
    /// references that callers keep stay current.
    /// </summary>
    public Dictionary<string, JSONObject> PlayerCrystalDictionary
    {
        get { return playerCrystalDictionary; }
        set { }
    }
    private Dictionary<string, JSONObject> weaponDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> WeaponDictionary
    {
        get { return weaponDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> scene1MonsterDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> Scene1MonsterDictionary
    {
        get { return scene1MonsterDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> scene2MonsterDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> Scene2MonsterDictionary
    {
        get { return scene2MonsterDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> accessoryDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> AccessoryDictionary
    {
        get { return accessoryDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> achievementDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> AchievementDictionary
    {
        get { return achievementDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> bankDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> BankDictionary
    {
        get { return bankDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> floorDictionary = new Dictionary<string, JSONObject>();   
    public Dictionary<string, JSONObject> FloorDictionary
    {
        get { return floorDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> gunDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> GunDictionary
    {
        get { return gunDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> PlayerDictionary
    {
        get { return playerDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerGunDictionary = new Dictionary<string, JSONObject>();   
    public Dictionary<string, JSONObject> PlayerGunDictionary
    {
        get { return playerGunDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerPowerupDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> PlayerPowerupDictionary
    {
        get { return playerPowerupDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerSkillDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> PlayerSkillDictionary
    {
        get { return playerSkillDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerSkinDictionary = new Dictionary<string, JSONObject>();   
    public Dictionary<string, JSONObject> PlayerSkinDictionary
    {
        get { return playerSkinDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerSpawnPositionDictionary = new Dictionary<string, JSONObject>();    
    public Dictionary<string, JSONObject> PlayerSpawnPositionDictionary
    {
        get { return playerSpawnPositionDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerUpgradeDictionary = new Dictionary<string, JSONObject>();   
    public Dictionary<string, JSONObject> PlayerUpgradeDictionary
    {
        get { return playerUpgradeDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> playerWeaponDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerWeaponDictionary
    {
        get { return playerWeaponDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> powerUpDictionary = new Dictionary<string, JSONObject>();   
    public Dictionary<string, JSONObject> PowerUpDictionary
    {
        get { return powerUpDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> recommCrystalDictionary = new Dictionary<string, JSONObject>();    
    public Dictionary<string, JSONObject> RecommCrystalDictionary
    {
        get { return recommCrystalDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> recommGunDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> RecommGunDictionary
    {
        get { return recommGunDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> recommWeaponDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> RecommWeaponDictionary
    {
        get { return recommWeaponDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> skillDictionary = new Dictionary<string, JSONObject>();  
    public Dictionary<string, JSONObject> SkillDictionary
    {
        get { return skillDictionary; }
        set { }
    }

    private Dictionary<string, JSONObject> tutorialDictionary = new Dictionary<string, JSONObject>();   
    public Dictionary<string, JSONObject> TutorialDictionary
    {
        get { return tutorialDictionary; }
        set { }
    }

    //储存数据表数组
    public Dictionary<string, JSONObject>[] JsonDics = new Dictionary<string, JSONObject>[23];
    
    //文件名数组
    string[] FileName = new string[] { "Weapon", "Scene1Monster", "Scene2Monster", "Accessory", "Achievement", "Bank", "Floor", "Gun", "Player", "PlayerGun", "PlayerSkill", "PlayerSkin",
                                        "PlayerSpawnPosition", "PlayerUpgrade", "PlayerWeapon", "PowerUp", "RecommCrystal", "RecommGun", "RecommWeapon", "Skill", "Tutorial", "PlayerPowerup",
                                        "PlayerCrystal"};

    /// <summary>
    /// Order matters: the persistent files must exist before ReadFilesToJsonData opens them, or
    /// StreamReader throws for a missing file.
    /// </summary>
    void Awake()
    {
        CreateFilesFromTextAssetTxt();
        ReadFilesToJsonData();
    }

    
    /// <summary>
    /// 读取所有文件到Json数据表集合中
    /// </summary>
    private void ReadFilesToJsonData() 
    {
        //Json数组按照FileName数组顺序进行位置序列存储
        JsonDics[0] = WeaponDictionary;
        // Slot i must hold the dictionary for FileName[i], because the read loop below pairs them
        // only by index. A slot left unset would pass null to ParseUserProperties, where
        // result.Clear() would throw.
        JsonDics[1] = Scene1MonsterDictionary;
        JsonDics[2] = Scene2MonsterDictionary;
        JsonDics[3] = AccessoryDictionary;
        JsonDics[4] = AchievementDictionary;
        JsonDics[5] = BankDictionary;
        JsonDics[6] = FloorDictionary;
        JsonDics[7] = GunDictionary;
        JsonDics[8] = PlayerDictionary;
        JsonDics[9] = PlayerGunDictionary;
        // PlayerPowerup goes to slot 21, not 10, because FileName lists it at index 21;
        // PlayerSkill takes slot 10.
        JsonDics[21] = PlayerPowerupDictionary;
        JsonDics[10] = PlayerSkillDictionary;
        JsonDics[11] = PlayerSkinDictionary;
        JsonDics[12] = PlayerSpawnPositionDictionary;
        JsonDics[13] = PlayerUpgradeDictionary;
        JsonDics[14] = PlayerWeaponDictionary;
        JsonDics[15] = PowerUpDictionary;
        JsonDics[16] = RecommCrystalDictionary;
        JsonDics[17] = RecommGunDictionary;
        JsonDics[18] = RecommWeaponDictionary;
        JsonDics[19] = SkillDictionary;
        JsonDics[20] = TutorialDictionary;
        JsonDics[22] = PlayerCrystalDictionary;

        // Files are read from the same persistent data folder that CreateFilesFromTextAssetTxt
        // writes to, by the bare table name. Asset names carry no extension, so the two sets of
        // names match.
        string path = Application.persistentDataPath;
        for (int i = 0; i < FileName.Length; i++)
        {
            string fileFullPath = path + "/" + FileName[i];
            string dataString;
            StreamReader reader = new StreamReader(fileFullPath);
            dataString = reader.ReadToEnd();
            // The file text is still encoded at this point; ParseUserProperties decodes it before
            // splitting. Filling JsonDics[i] fills the matching property's dictionary, since both
            // refer to the same object.
            ParseUserProperties(dataString, JsonDics[i]);           
            reader.Close();
        }
    }


    /// <summary>
    /// 生成数据表文件，如果文件不存在
    /// </summary>
    private void CreateFilesFromTextAssetTxt()
    {
        // The order of this array need not match FileName. Each file is named from the asset's own
        // name rather than its index, so PlayerPowerup at slot 10 is still written as
        // PlayerPowerup.
        TextAsset[] TxtFileAsset = new TextAsset[23];
        #region FileTxt资源加载到Asset数组
        // Resources.Load returns null when no asset exists at the path, so all 23 assets must be
        // present or the loop below throws on .text.
        TextAsset fileText0 = (TextAsset)Resources.Load("TXTData/Weapon", typeof(TextAsset));
        TxtFileAsset[0] = fileText0;
        TextAsset fileText1 = (TextAsset)Resources.Load("TXTData/Scene1Monster", typeof(TextAsset));
        TxtFileAsset[1] = fileText1;
        TextAsset fileText2 = (TextAsset)Resources.Load("TXTData/Scene2Monster", typeof(TextAsset));
        TxtFileAsset[2] = fileText2;
        TextAsset fileText3 = (TextAsset)Resources.Load("TXTData/Accessory", typeof(TextAsset));
        TxtFileAsset[3] = fileText3;
        TextAsset fileText4 = (TextAsset)Resources.Load("TXTData/Achievement", typeof(TextAsset));
        TxtFileAsset[4] = fileText4;
        TextAsset fileText5 = (TextAsset)Resources.Load("TXTData/Bank", typeof(TextAsset));
        TxtFileAsset[5] = fileText5;
        TextAsset fileText6 = (TextAsset)Resources.Load("TXTData/Floor", typeof(TextAsset));
        TxtFileAsset[6] = fileText6;
        TextAsset fileText7 = (TextAsset)Resources.Load("TXTData/Gun", typeof(TextAsset));
        TxtFileAsset[7] = fileText7;
        TextAsset fileText8 = (TextAsset)Resources.Load("TXTData/Player", typeof(TextAsset));
        TxtFileAsset[8] = fileText8;
        TextAsset fileText9 = (TextAsset)Resources.Load("TXTData/PlayerGun", typeof(TextAsset));
        TxtFileAsset[9] = fileText9;
        TextAsset fileText10 = (TextAsset)Resources.Load("TXTData/PlayerPowerup", typeof(TextAsset));
        TxtFileAsset[10] = fileText10;
        TextAsset fileText11 = (TextAsset)Resources.Load("TXTData/PlayerSkill", typeof(TextAsset));
        TxtFileAsset[11] = fileText11;
        TextAsset fileText12 = (TextAsset)Resources.Load("TXTData/PlayerSkin", typeof(TextAsset));
        TxtFileAsset[12] = fileText12;
        TextAsset fileText13 = (TextAsset)Resources.Load("TXTData/PlayerSpawnPosition", typeof(TextAsset));
        TxtFileAsset[13] = fileText13;
        TextAsset fileText14 = (TextAsset)Resources.Load("TXTData/PlayerUpgrade", typeof(TextAsset));
        TxtFileAsset[14] = fileText14;
        TextAsset fileText15 = (TextAsset)Resources.Load("TXTData/PlayerWeapon", typeof(TextAsset));
        TxtFileAsset[15] = fileText15;
        TextAsset fileText16 = (TextAsset)Resources.Load("TXTData/PowerUp", typeof(TextAsset));
        TxtFileAsset[16] = fileText16;
        TextAsset fileText17 = (TextAsset)Resources.Load("TXTData/RecommCrystal", typeof(TextAsset));
        TxtFileAsset[17] = fileText17;
        TextAsset fileText18 = (TextAsset)Resources.Load("TXTData/RecommGun", typeof(TextAsset));
        TxtFileAsset[18] = fileText18;
        TextAsset fileText19 = (TextAsset)Resources.Load("TXTData/RecommWeapon", typeof(TextAsset));
        TxtFileAsset[19] = fileText19;
        TextAsset fileText20 = (TextAsset)Resources.Load("TXTData/Skill", typeof(TextAsset));
        TxtFileAsset[20] = fileText20;
        TextAsset fileText21 = (TextAsset)Resources.Load("TXTData/Tutorial", typeof(TextAsset));
        TxtFileAsset[21] = fileText21;
        TextAsset fileText22 = (TextAsset)Resources.Load("TXTData/PlayerCrystal", typeof(TextAsset));
        TxtFileAsset[22] = fileText22;

        #endregion
        string path = Application.persistentDataPath;
        for (int i = 0; i < 23; i++)
        {           
            // The encoding order is text, then Base64, then nibble swap. ParseUserProperties
            // undoes these steps in reverse: it swaps back first, then decodes the Base64.
            string strEncode = StringToBase64String(TxtFileAsset[i].text);
            StreamWriter file;
            FileInfo fileInfo = new FileInfo(path + "/" + TxtFileAsset[i].name);
            // A file that already exists is skipped, so only missing tables are created and
            // existing files are never overwritten.
            if (!fileInfo.Exists)
            {
                // CreateText writes UTF-8. Swapped characters can reach 0xFF, so some take two
                // bytes on disk, and StreamReader's UTF-8 default reads them back as the same
                // characters.
                file = fileInfo.CreateText();           
                file.Write(CodeString(strEncode));
                file.Close();
                file.Dispose();
            }            
            else
                continue;
        }
    }


    /// <summary>
    /// 解析底层数据表为Json对象
    /// </summary>
    /// <param name="props">数据表字符流</param>
    /// <param name="result">存放结果的数据字典</param>
    private void ParseUserProperties(string props, Dictionary<string, JSONObject> result)
    {
        // Clearing first lets a table be parsed again into the same dictionary. Without it, Add
        // below would throw on the first key already present.
        result.Clear();
        //字节高低四位交换解码
        string text = DecodeString(props);
        //Base64解码
        text = Base64StringToString(text);
        char[] delimiterRow = new char[] { '\r', '\n' };
        // Splitting on both \r and \n and dropping empty entries handles \r\n line ends and blank
        // lines. An empty file decodes to an empty string, yields no rows and leaves result empty.
        string[] rows = text.Split(delimiterRow, System.StringSplitOptions.RemoveEmptyEntries);
        char[] delimiterColumn = new char[] { '*' };
        for (int i = 0; i < rows.Length; i++)
        {
            JSONObject record = new JSONObject();
            // Empty fields are kept, so a trailing '*' adds an empty last field. A data row must
            // not have more fields than the header row, or rowList[j] indexes past its end.
            String[] fields = rows[i].Split(delimiterColumn);
            //数据表中字段Json化
            if (i == 0)
            {
                //映射为数组
                rowList = new string[fields.Length];
                // The first row is the header, and its column names become the keys for every
                // later row of this table.
                for (int j = 0; j < fields.Length; j++)
                    rowList[j] = fields[j];
            }
            else
            {
                for (int j = 0; j < fields.Length; j++)
                {
                    // Columns are matched to header names by position. The columns named in the
                    // list below stay strings; every other column goes through int.Parse, so an
                    // empty or non-integer value there throws FormatException and stops the whole
                    // load. Example: header REALID*GunID*PlayerID*GunLevel with row 1*3*1*2 gives
                    // the record {REALID:1, GunID:3, PlayerID:1, GunLevel:2}, stored under key
                    // "1". A repeated first-column value makes Add throw.
                    string key = rowList[j];
                    //针对不同数据类型添加
                    if (key == "Name" || key == "PositionX" || key == "PositionY" || key == "Code" || key == "PositionZ" ||
                        key == "MapPositionX" || key == "MapPositionY" || key == "MapPositionZ" || key == "Map" || key == "CoinDropPL" ||
                        key == "DesRow1" || key == "DesRow2" || key == "NickName" || key == "Description"
                        || key == "Target" || key == "USD")
                        record.AddField(rowList[j], fields[j]);
                    else
                        record.AddField(rowList[j], int.Parse(fields[j]));
                }
                //首列作为键
                result.Add(fields[0], record);
            }
        }
    }
    /// <summary>
    /// Holds the header of the most recently parsed table, and each ParseUserProperties call
    /// replaces it. After Awake it holds PlayerCrystal's columns, the last entry in FileName.
    /// </summary>
    public string[] rowList;//储存数据表 首行


    /// <summary>
    /// Json解码为数据表
    /// </summary>
    /// <param name="dic">数据字典</param>
    /// <param name="Name">数据表名</param>
    /// <returns>数据表</returns>
    private string JSonDataToString(Dictionary<string, JSONObject> dic, string Name)
    {
        // The header is chosen by table name. It must list the columns in the same order the
        // records hold their fields, because the data rows below are written by position with no
        // names.
        string table = null;
        //提取首行
        switch (Name)
        {
            case "Accessory":
                table = "REALID*ID*Name*Description*Value1*Value2*Value3*UnlockLevel*CoinPrice*StonePrice*DesRow1*DesRow2*AccessoryType*Sort\r\n";
                break;
            case "Achievement":
                table = "REALID*ID*Name*Target*Points*IsGotIt*NowCount*TargetCount*Reported\r\n";
                break;                
            case "Bank":
                table = "REALID*ID*Name*Price*Code*PriceType*Description*CNY*USD\r\n";
                break;
            case "Floor":
                table = "REALID*ID*Unlock*GateID\r\n";
                break;
            case "Gun":
                table = "REALID*ID*Name*GunType*Level*CoinPrice*StonePrice*BaseDamage*UnlockLevel*Sort\r\n";
                break;
            case "Player":
                table = "REALID*ID*NickName*Exp*Level*Coin*Stone*EquippedWeapon*EquippedSkin*EquippedGun*HealthBarNum*EnergyBarNum*PowerBarNum*AddHealthValue*AddEnergyValue*AddPowerValue*Music*Sound*KillCount\r\n";
                break;
            case "PlayerCrystal":
                table = "REALID*CrystalID*PlayerID*Equipped\r\n";
                break;
            case "PlayerGun":
                table = "REALID*GunID*PlayerID*GunLevel\r\n";
                break;
            case "PlayerPowerup":
                table = "REALID*PowerupID*PlayerID*Num*Count\r\n";
                break;
            case "PlayerSkill":
                table = "REALID*SkillID*PlayerID*SkillLevel*SkillPartCount\r\n";
                break;
            case "PlayerSkin":
                table = "REALID*SkinID*PlayerID\r\n";
                break;
            case "PlayerSpawnPosition":
                table = "REALID*Scene*Gate*PositionX*PositionY*PositionZ*Map*MapPositionX*MapPositionY*MapPositionZ\r\n";
                break;
            case "PlayerUpgrade":
                table = "REALID*ID*BloodValue*EnergyValue*PowerValue*MoveSpeed*UpgradeExp\r\n";
                break;
            case "PlayerWeapon":
                table = "REALID*WeaponID*PlayerID*WeaponLevel\r\n";
                break;
            case "PowerUp":
                table = "REALID*ID*Name*Value*BuyLimit*UnlockLevel*CoinPrice*StonePrice*DesRow1*DesRow2*PowerupType\r\n";
                break;
            case "RecommCrystal":
                table = "REALID*Gate*CrystalID\r\n";
                break;
            case "RecommGun":
                table = "REALID*Gate*GunID\r\n";
                break;
            case "RecommWeapon":
                table = "REALID*Gate*WeaponID\r\n";
                break;
            case "Scene1Monster":
                table = "REALID*PositionX*PositionY*PositionZ*Wave*Gate*Name*BloodValue*PowerValue*ExpValue*CoinDropPL*CoinDropNum1*CoinDropNum2*EnemyType*SkillType*AttackType*WeaponType*OthersID\r\n";
                break;
            case "Scene2Monster":
                table = "REALID*PositionX*PositionY*PositionZ*Wave*Gate*Name*BloodValue*PowerValue*ExpValue*CoinDropPL*CoinDropNum1*CoinDropNum2*EnemyType*SkillType*AttackType*WeaponType*OthersID\r\n";
                break;
            case "Skill":
                table = "REALID*ID*Name*Level*SkillCost*CD*SkillDamage*SkillDamageAdd*DuringTime*CoinPrice*StonePrice*WeaponType*PartID\r\n";
                break;
            case "Tutorial":
                table = "REALID*Name*IsFirst\r\n";
                break;
            case "Weapon":
                table = "REALID*ID*Name*Level*WeaponType*BaseDamage*CoinPrice*StonePrice*UnlockLevel*Sort\r\n";
                break;
            // An unknown name leaves table null, and the text starts with the first data row with
            // no header, so a later parse would treat that row as the header.
            default:
                break;
        }      
        // Rows are fetched by the keys "1" through dic.Count, so the first-column keys must be
        // exactly the consecutive numbers from 1. Example: keys 1, 2 and 4 give a Count of 3, and
        // the lookup of "3" throws KeyNotFoundException; a key like "01" is never found.
        for (int j = 1; j <= dic.Count; j++)
        {
            JSONObject record = dic[j.ToString()];
            // Values are written in each record's field order, which is the header order from
            // parsing. String fields write their text, and other fields fall back to their
            // ToString form.
            for (int i = 0; i < record.list.Count; i++)
            {
                // The last field ends the row with \r\n instead of '*', which matches the row
                // split used when parsing.
                if (i == record.list.Count - 1)
                    table += (record[i].str ?? record[i].ToString()) + "\r\n";//行末  
                else
                    table += (record[i].str ?? record[i].ToString()) + "*";
            }
        }       
        return table;
    }


    /// <summary> 
    /// 更新数据表操作 
    /// </summary>
    public void UpdateFile(string filename, Dictionary<string, JSONObject> dic)
    {
        // filename serves as both the file name and the header selector. It must be one of the
        // names in JSonDataToString's switch for the rewritten file to parse again.
        string path = Application.persistentDataPath + "/" + filename;
        string jsonToString = JSonDataToString(dic, filename);
        string Data = StringToBase64String(jsonToString);
        // StreamWriter(path) creates or truncates the file, so the whole table is replaced. It
        // uses the same Base64-then-swap encoding as CreateFilesFromTextAssetTxt, so
        // ParseUserProperties can read it back.
        StreamWriter file = new StreamWriter(path);
        file.Write(CodeString(Data));
        file.Close();
    }

    /// <summary> 
    /// 字符串 -> 字节数组 -> Base64编码字符串
    /// </summary>
    /// <param name="value">字符串</param>
    /// <returns>Base64编码字符串</returns>    
    private string StringToBase64String(string value)
    {
        // Encoding.Default is used here and in Base64StringToString. The two helpers must keep the
        // same encoding, or non-ASCII text such as names and descriptions would come back altered.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(value);
        return System.Convert.ToBase64String(bytes);
    }


    /// <summary> 
    /// Base64编码字符串 -> 字节数组 -> 字符串
    /// </summary>
    /// <param name="value">Base64编码字符串</param>
    /// <returns>解码后的字符串</returns>
    private string Base64StringToString(string value)
    {
        // FromBase64String throws FormatException if the swapped-back text is not valid Base64,
        // for example a file that was edited by hand.
        byte[] bytes = System.Convert.FromBase64String(value);
        return System.Text.Encoding.Default.GetString(bytes);
    }


    /// <summary> 
    /// 交换每个字符低字节的高低四位
    /// </summary>
    /// <param name="value">字符串</param>
    /// <returns></returns>
    private string CodeString(string value)
    {
        //1111 0000
        byte highMask = 0xF0;
        //0000 1111
        byte lowMask = 0x0F;
        var chars = value.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            // Casting to byte keeps only the low 8 bits. Nothing is lost here, because Base64
            // output is ASCII and swapped characters stay below 0x100.
            var charByte = (byte)chars[i];
            // Example: 'A' is 0x41; its high nibble 0x4 moves low and its low nibble 0x1 moves
            // high, giving 0x14.
            var swapped = (byte)((charByte & highMask) >> 4 | ((charByte & lowMask) << 4));
            chars[i] = (char)swapped;
        }
        return new String(chars);
    }


    /// <summary> 
    /// 解码
    /// </summary>
    /// <param name="value">加密后的字符串</param>
    /// <returns></returns>
    private string DecodeString(string value)
    {
        // Swapping the nibbles twice restores each byte, for example 0x41 to 0x14 and back to
        // 0x41, so decoding is the same operation as encoding.
        return CodeString(value);
    }
}
