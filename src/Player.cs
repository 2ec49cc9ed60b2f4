/*
 * Holds serializable save data for one player: named minigame records, four power counters with
 * their unlock thresholds, message and tutorial flags, and a Player object that joins these with
 * gold, score, time and mode settings. Powers can fill every counter and report whether any is
 * short. Player.Minigame looks up a record by name and creates it on a miss, so callers always get
 * an entry back.
 */
using System.Collections.Generic;

[System.Serializable]
public class Minigame
{
    //Objetos
    public string Name = string.Empty;
    /// <summary>
    /// Each Minigame record starts as not completed when Player.Minigame creates it.
    /// </summary>
    public bool Completed = false;
}

[System.Serializable]
public class Powers
{
    //Tokens necessários p/ desbloquear
    public int Power1ToUnlock = 60;
    public int Power2ToUnlock = 60;
    public int Power3ToUnlock = 60;
    public int Power4ToUnlock = 60;
    //Tokens atuais
    public int Power1 = 0;
    public int Power2 = 0;
    public int Power3 = 0;
    public int Power4 = 0;

    public void Update()
    {

    }

    /// <summary>
    /// Raises every counter to its own threshold, so TemPrecisaEncher returns false right
    /// afterwards.
    /// </summary>
    public void FillUp()
    {
        Power1 = Power1ToUnlock;
        Power2 = Power2ToUnlock;
        Power3 = Power3ToUnlock;
        Power4 = Power4ToUnlock;
    }

    /// <summary>
    /// Returns true if even one counter is below its threshold; for example, Power3 = 59 against 60
    /// gives true while the other three are full.
    /// </summary>
    public bool TemPrecisaEncher()
    {
        return ((Power1 < Power1ToUnlock) || (Power2 < Power2ToUnlock) || (Power3 < Power3ToUnlock) || (Power4 < Power4ToUnlock));
    }
}

[System.Serializable]
public class PlayerMessages
{
    public bool NeedSelectGameMode = true;
    public bool FirstBuilding = false;
    public bool FirstBuildingCompleted = false;
    public bool FirstBuildingFoiComprada = false;
    public bool IntroGame = false;
    public int Welcome = 0;
    public bool powerup_1 = false;
    public bool powerup_2 = false;
    public bool powerup_3 = false;
    public bool powerup_4 = false;

    public bool tutorial_1 = false;
    public bool tutorial_bomb = false;
    public bool tutorial_superbomb = false;
    public bool tutorial_butterfly = false;
    public bool tutorial_carrot = false;
    public bool tutorial_hummingbird = false;
    public bool tutorial_ice = false;
    public bool tutorial_joker = false;
    public bool tutorial_lightning = false;
    public bool tutorial_objective1 = false;
    public bool tutorial_objective2 = false;
    public bool tutorial_pickaxe = false;
    public bool tutorial_seedearth = false;
    public bool tutorial_shuffle = false;
    public bool tutorial_stone = false;
    public bool tutorial_vines = false;
    public bool tutorial_wood = false;

    //garden
    public bool garden1 = false;
    public bool garden2 = false;
    public bool garden3 = false;
    public bool garden9 = false;
    public bool garden10 = false;
    public bool garden11 = false;
    public bool garden12 = false;
    public bool garden13 = false;
    public bool garden14 = false;

    //Comprou tudo
    public bool BoughtEverything = false;

    public bool Ending1;
    public bool Ending2;
    public bool Ending3;
}
    


[System.Serializable]
public class Player
{
    public string Name = string.Empty;
    public int Level = 1;
    public float Score = 0;
    public int ExtraMoves = 0;
    public int Gold = 0;
    public float GameTime = 0;
    public bool ShowHelp = true;
    public GameMode GameMode;
    public MatchMode MatchMode;
    public PlayerMessages Messages = new PlayerMessages();
    public List<Minigame> MinigameList = new List<Minigame>();
    public Powers Powers = new Powers();
    public List<GardenSave> GardenSaveList = new List<GardenSave>();

    /// <summary>
    /// The constructor sets the name and replaces the Messages instance created by the field
    /// initializer with a fresh one.
    /// </summary>
    public Player(string _name)
    {
        Name = _name;
        Messages = new PlayerMessages();
    }

    public string GoldText()
    {
        // Formats as, for example, "x 12" when Gold is 12.
        return string.Format("x {0}", Gold);
    }

    /// <summary>
    /// Searches linearly and returns the first record with an equal name. On a miss it appends a
    /// new record, so a second call with the same name returns that same object.
    /// </summary>
    public Minigame Minigame(string _name)
    {
        foreach (Minigame _mini in this.MinigameList)
            if (_mini.Name == _name)
                return _mini;

        Minigame _newMini = new Minigame();
        _newMini.Name = _name;
        this.MinigameList.Add(_newMini);
        return _newMini;
    }

}
