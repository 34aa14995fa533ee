/// <summary>
/// Holds one item's data as settable properties, filled by a single 30-argument constructor whose
/// parameter order matches the property order. The base stats mix types: hp, dodge, atkspeed, speed
/// and critdamage are int, while attack, armor, antimagic and crit are float. The eight Sub
/// properties, upgradeCost, upgradeGem, idMaterial and numberMaterial are strings stored exactly as
/// given, with no parsing or null check. The Sub arguments come in the order hp, attack, armor,
/// atkSpeed, speed, antimagic, crit, dodge, so positional callers must follow that sequence.
/// </summary>
public class Items
{

    public Items(int id,int itemType,int level, int color, string nameImage, int heroID, int hp, float attack, float armor, int dodge, int atkspeed, int speed, float antimagic, float crit, int critdamage, string hpSub, string attackSub, string armorSub, string atkSpeedSub, string speedSub, string antimagicSub, string critSub, string dodgeSub, int levelWear, string upgradeCost, string upgradeGem, int priceSell, string idMaterial, string numberMaterial, int priceCraft)
    {
        this.id = id;
        this.itemType = itemType;
        this.level = level;
        this.color = color;
        this.nameImage = nameImage;
        this.heroID = heroID;
        this.hp = hp;
        this.attack = attack;
        this.armor = armor;
        this.dodge = dodge;
        this.atkspeed = atkspeed;
        this.speed = speed;
        this.antimagic = antimagic;
        this.crit = crit;
        this.critdamage = critdamage;
        this.hpSub = hpSub;
        this.attackSub = attackSub;
        this.armorSub = armorSub;
        this.atkSpeedSub = atkSpeedSub;
        this.speedSub = speedSub;
        this.antimagicSub = antimagicSub;
        this.critSub = critSub;
        this.dodgeSub = dodgeSub;
        this.levelWear = levelWear;
        this.upgradeCost = upgradeCost;
        this.upgradeGem = upgradeGem;
        this.priceSell = priceSell;
        this.idMaterial = idMaterial;
        this.numberMaterial = numberMaterial;
        this.priceCraft = priceCraft;
    }
    public  int id { get; set; }
    public  int itemType { get; set; }
    public  int level { get; set; }
    public  int color { get; set; }
    public  string nameImage { get; set; }
    public  int heroID { get; set; }

    public  int hp { get; set; }
    public  float attack { get; set; }
    public  float armor { get; set; }
    public  int dodge { get; set; }
    public  int atkspeed { get; set; }
    public  int speed { get; set; }
    public  float antimagic { get; set; }
    public  float crit { get; set; }
    public  int critdamage { get; set; }

    public  string hpSub { get; set; }
    public  string attackSub { get; set; }
    public  string armorSub { get; set; }
    public  string atkSpeedSub { get; set; }
    public  string speedSub { get; set; }
    public  string antimagicSub { get; set; }
    public  string critSub { get; set; }
    public  string dodgeSub { get; set; }

    public  int levelWear { get; set; }
    public  string upgradeCost { get; set; }
    public  string upgradeGem { get; set; }
    public  int priceSell { get; set; }

    public  string idMaterial { get; set; }      //Danh sách id nguyên liệu và số lượng
    public  string numberMaterial { get; set; }      //Danh sách id nguyên liệu và số lượng

    public int priceCraft { get; set; }
}
