/*
 * Defines the fixed roster of pedestrian characters, each a tag, display name, occupation and bio
 * built by its own static factory method. AllPedos calls every factory once and caches the 54
 * results in one list. PedestrianWithTag indexes that same list by tag on first use, so both hand
 * out the same shared objects. The tag strings are the keys the spawn controller looks pedestrians
 * up by, so a factory, its constant and the controller's tag list must agree. Calling a factory
 * directly always yields a new, separate object.
 */
using System.Collections.Generic;
public class Pedestrian
{
    /// <summary>
    /// Tag values are lookup keys and must match exactly, case and spaces included. Several differ
    /// from their constant or method names: pedestrianTypeGnarleyCharlie holds "GnarelyCharlie",
    /// pedestrianTypeDeltraBravoCooper holds "DeltaBravoCooper", pedestrianTypeScooterPelligrino
    /// contains a space, and some values start lowercase. The controller's hard-coded tag list
    /// repeats these exact spellings.
    /// </summary>
    public const string pedestrianTypeSkip = "Skip";
    public const string pedestrianTypeWyatt = "Wyatt";

    public const string pedestrianTypeMurph = "Murph";
    public const string pedestrianTypeDobbs = "Dobbs";
    public const string pedestrianTypeChelsea = "Chelsea";
    public const string pedestrianTypeButchWoodmouth ="ButchWoodmouth";
    public const string pedestrianTypeFannyWideBottom = "FannyWideBottom";
    public const string pedestrianTypeFerrariCarThiefMcCarthy = "FerrariCarThiefMcCarthy";
    public const string pedestrianTypeKatyaCoolridge ="KatyaCoolridge";
    public const string pedestrianTypeHankKojima = "HankKojima";
    public const string pedestrianTypeCumpstonMundt ="CumpstonMundt";
    public const string pedestrianTypeSatan = "Satan";
    public const string pedestrianTypeNewYorkEddy = "NewYorkEddy";
    public const string pedestrianTypeEugene = "Eugene";
    public const string pedestrianTypeCandiiFoxxx = "CandiiFoxxx";
    public const string pedestrianTypeChudBrumley = "ChudBrumley";
    public const string pedestrianTypeGnarleyCharlie = "GnarelyCharlie";
    public const string pedestrianTypeDrTamblyn = "DrTamblyn";
    public const string pedestrianTypeKen = "Ken";
    /// <summary>
    /// The space is part of the key, and ScooterPelligrino also uses this constant as its display
    /// name, so the name is shown with the space.
    /// </summary>
    public const string pedestrianTypeScooterPelligrino = "Scooter Pelligrino";
    public const string pedestrianTypeKathy="Kathy";
    public const string pedestrianTypeAnimeHammond = "AnimeHammond";
    public const string pedestrianTypeDreamyPeaches = "DreamyPeaches";
    public const string pedestrianTypeRobinCruelmeister = "RobinCruelmeister";
    public const string pedestrianTypeKarateFrank = "KarateFrank";
    public const string pedestrianTypeChesterButtmeat = "chesterButtmeat";
    public const string pedestrianTypeAttaboyJones = "attayboyJones";
    public const string pedestrianTypeBillyStriker="billyStriker";
    public const string pedestrianTypeRufusPacman = "rufusPacman";
    public const string pedestrianTypeSenatorBiggs = "senatorBiggs";
    public const string pedestrianTypeLanceUnderboob = "lanceUnderboob";
    public const string pedestrianTypeCoyoteSlim = "CoyoteSlim";
    public const string pedestrianTypeSpecialAgentFergusonNerdy="SpecialAgentFergusonNerdy";
    public const string pedestrianTypeBadMimie = "BadMimie";
    public const string pedestrianTypeGeorgina = "Georgina";
    public const string pedestrianTypeMsCooperSmith = "MsCooperSmith";
    public const string pedestrianTypeDunksWorthington ="DunksWorthington";
    public const string pedestrianTypeLindonPoots = "LindonPoots";
    public const string pedestrianTypeSallyLucyHopscotch = "SallyLucyHopScotch";
    public const string pedestrianTypeGhandiJesus = "GhandiJesus";
    public const string pedestrianTypeJoeHuman = "JoeHuman";
    public const string pedestrianTypeJamesonBourned = "JamesonBourned";
    public const string pedestrianTypeHenrietta = "Henrietta";
    public const string pedestrianTypeKeith = "Keith";
    public const string pedestrianTypeDeltraBravoCooper = "DeltaBravoCooper";
    public const string pedestrianTypeAndy="Andy";
    public const string pedestrianTypeBurt="Burt";
    public const string pedestrianTypeEmilioAirhard="EmilioAirhard";
    public const string pedestrianTypeLutherSloat = "LutherSloat";
    public const string pedestrianTypeAnnieRichter = "AnnieRichter";
    public const string pedestrianTypeMannySlender = "MannySlender";
    public const string pedestrianTypeScoobyMcBride = "ScoobyMcBride";
    public const string pedestrianTypeHansMiceburger="HansMiceburger";
    public const string pedestrianTypeFatherBlade = "FatherBlade";


    /// <summary>
    /// Unique key for the character, indexed by PedestrianWithTag and by the controller's
    /// dictionary. If two pedestrians shared a tag, the later one would replace the earlier one in
    /// both indexes.
    /// </summary>
    public string tag;
    /// <summary>
    /// Name shown to the player. Some factories set it to the tag constant itself, so editing those
    /// constants also renames the character on screen.
    /// </summary>
    public string displayName;
    /// <summary>
    /// Occupation and bio are plain text, and no method in this class reads either of them.
    /// </summary>
    public string occupation;
    public string bio;

    /// <summary>
    /// Lazily built cache of every pedestrian. It stays null until the first AllPedos call fills
    /// it, and it is never rebuilt after that.
    /// </summary>
    private static List<Pedestrian> allPedos;
    /// <summary>
    /// Tag-to-pedestrian index over the same objects as allPedos, built on the first
    /// PedestrianWithTag call.
    /// </summary>
    static Dictionary<string,Pedestrian> allPedosDictionary;

    /// <summary>
    /// Empty constructor; the factories fill the fields through object initializers after it runs.
    /// </summary>
    public Pedestrian(){
    }

    /// <summary>
    /// Returns the one shared list, creating it on the first call by invoking each factory once.
    /// Later calls return that same list object, so editing an entry through it changes it for
    /// every caller. Entries added to the list after PedestrianWithTag has built its index never
    /// appear in that index.
    /// </summary>
    public static List<Pedestrian> AllPedos(){
        if(allPedos == null){
           // The order matches the controller's tag list index for index. The controller's weights
           // depend on position in its own list, while this order sets the order of
           // TestProbabilities' per-pedestrian report, so keep both lists in step when adding a
           // character.
           allPedos = new List<Pedestrian>(){
                Pedestrian.Chelsea(), Pedestrian.Skip(), Pedestrian.Wyatt(), Pedestrian.EmilioAirhard(), Pedestrian.Eugene(), Pedestrian.SpecialAgentFergusonNerdy(),Pedestrian.CandiiFoxxx(), Pedestrian.ChudBrumley(), Pedestrian.Dobbs(), Pedestrian.DrTamblyn(), Pedestrian.Ken(), Pedestrian.JamesonBourned(), Pedestrian.ScooterPelligrino(), Pedestrian.Henrietta(), Pedestrian.BadMimie(), Pedestrian.MsCooperSmith(),Pedestrian.Kathy(),Pedestrian.GnarlyCharlie(), Pedestrian.FannyWidebottom(), Pedestrian.KatyaCoolridge(), Pedestrian.AnimeHammond(), Pedestrian.Georgina(), Pedestrian.DreamyPeaches(), Pedestrian.RobinCruelmeister(), Pedestrian.Murph(), Pedestrian.KarateFrank(),
                Pedestrian.DunksWorthington(), Pedestrian.LindonPoots(), Pedestrian.ChesterButtMeat(), Pedestrian.HankKojima(), Pedestrian.AttaboyJones(), Pedestrian.BillyStriker(), Pedestrian.Satan(), Pedestrian.SallyLucyHopScotch(), Pedestrian.RufusPacmann(), Pedestrian.Keith(), Pedestrian.Burt(), Pedestrian.SenatorBiggs(), Pedestrian.Andy(), Pedestrian.ButchWoodmouth(), Pedestrian.FerrariCarThiefMcCarthy(), Pedestrian.LanceUnderboob(),
                Pedestrian.CoyoteSlim(), Pedestrian.NewYorkEddy(), Pedestrian.DeltaBravo(), Pedestrian.FatherBlade(), Pedestrian.JoeHuman(), Pedestrian.HansMiceburger(), Pedestrian.ScoobyMcBride(), Pedestrian.MannySlender(), Pedestrian.GhandiJesus(), Pedestrian.AnnieRichter(), Pedestrian.LutherSloat(), Pedestrian.CumpstonMundt()};
        }
        return allPedos;
    }

    /// <summary>
    /// Looks a pedestrian up by its tag value, not its method name; for example, "GnarelyCharlie"
    /// finds the object built by GnarlyCharlie. The dictionary indexer throws KeyNotFoundException
    /// for an unknown tag and ArgumentNullException for a null one.
    /// </summary>
    public static Pedestrian PedestrianWithTag(string pedoTag){
        if(allPedosDictionary == null){
            allPedosDictionary = new Dictionary<string,Pedestrian>();
            foreach(Pedestrian ped in AllPedos()){
                // Uses indexer assignment rather than Add, so a repeated tag would not throw; the
                // entry later in list order would silently win.
                allPedosDictionary[ped.tag] = ped;
            }
        }
        return allPedosDictionary[pedoTag];
    }

    /// <summary>
    /// Index 5 in the controller's tag list, so it always falls in the weight-20 group whatever
    /// gamesPlayed is.
    /// </summary>
    public static Pedestrian SpecialAgentFergusonNerdy () {
        return new Pedestrian() {
            tag = pedestrianTypeSpecialAgentFergusonNerdy,
            displayName = "Special Agent Ferguson",
            occupation = "FBI Agent",
            bio = "The government pays me to flirt with internet predators. Dream job!"
        };
    }

    /// <summary>
    /// Index 14 in the controller's tag list, so it always carries weight 20.
    /// </summary>
    public static Pedestrian BadMimie() {
        return new Pedestrian() {
            tag = pedestrianTypeBadMimie,
            displayName = "Bad Mimie",
            occupation = "Bad Girl Who Does Bad Things",
            bio = "I once told an orphan I found his parents, then led him to a dungeon and locked him inside."
        };
    }

    /// <summary>
    /// Index 21 in the controller's tag list. An entry at index i gets weight 20 once gamesPlayed
    /// is at least i − 19 and weight 1 before that, so this one joins the common group from 2 games
    /// played (21 &lt; 20 + 2).
    /// </summary>
    public static Pedestrian Georgina() {
        return new Pedestrian() {
            tag = pedestrianTypeGeorgina,
            displayName = "Georgina Washingtina",
            occupation = "Tornado Chaser",
            bio = "Tornados are just misunderstood. Have you ever been inside a motor home? Not great."
        };
    }

    /// <summary>
    /// Index 15 in the controller's tag list, so it always carries weight 20.
    /// </summary>
    public static Pedestrian MsCooperSmith() {
        return new Pedestrian() {
            tag = pedestrianTypeMsCooperSmith,
            displayName = "Ms. Cooper Smith",
            occupation = "Teacher",
            bio = "I prepare our children for the future. Which is why I built a bomb shelter"
        };
    }

    /// <summary>
    /// Index 26 in the controller's tag list, so it weighs 1 until gamesPlayed reaches 7.
    /// </summary>
    public static Pedestrian DunksWorthington() {
        return new Pedestrian() {
            tag = pedestrianTypeDunksWorthington,
            displayName = "Dunks Worthington",
            occupation = "Basketball Player",
            bio = "I’ll never forgot my father’s dying wish, “Never, ever become a basketball player.” Oops."
        };
    }

    /// <summary>
    /// Index 27 in the controller's tag list, so it weighs 20 from 8 games played.
    /// </summary>
    public static Pedestrian LindonPoots() {
        return new Pedestrian() {
            tag = pedestrianTypeLindonPoots,
            displayName = "Lindon Poots",
            occupation = "Astronaut",
            bio = "I accidentally pooped in the moon rock bag, don’t tell the president."
        };
    }

    /// <summary>
    /// The tag constant's value ends in "HopScotch" with a capital S while the display name uses
    /// "Hopscotch"; lookups need the constant's spelling. Index 33 in the controller's list, so it
    /// weighs 20 from 14 games played.
    /// </summary>
    public static Pedestrian SallyLucyHopScotch() {
        return new Pedestrian() {
            tag = pedestrianTypeSallyLucyHopscotch,
            displayName = "Sally Lucy Hopscotch",
            occupation = "Cat Burglar",
            bio = "I’ve stolen a lot of cats."
        };
    }


    /// <summary>
    /// Index 50 in the controller's tag list, so it stays at weight 1 until 31 games have been
    /// played.
    /// </summary>
    public static Pedestrian GhandiJesus() {
        return new Pedestrian() {
            tag = pedestrianTypeGhandiJesus,
            displayName = "Ghandi Jesus Superchild",
            occupation = "Flower Child",
            bio = "Turns out the government draws a fine line between a commune and a militia."
        };
    }

    /// <summary>
    /// Index 46 in the controller's tag list, so it weighs 20 from 27 games played.
    /// </summary>
    public static Pedestrian JoeHuman() {
        return new Pedestrian() {
            tag = pedestrianTypeJoeHuman,
            displayName = "Joe Human of Earth",
            occupation = "Alien Imposter",
            bio = "Hello! I am a normal human. I love living on Earth, like I always have. I cannot breathe underwater, nor am I planning to probe anyone this evening!"
        };
    }
    /// <summary>
    /// Index 0 in the controller's tag list and always weight 20. The display name is the tag
    /// constant, so renaming the constant renames the character on screen.
    /// </summary>
    public static Pedestrian Chelsea() {
        return new Pedestrian() {
            tag = pedestrianTypeChelsea,
            displayName = pedestrianTypeChelsea,
            occupation = "High School Student",
            bio = "As a millennial, I am entitled to cross the street safely"
        };
    }
    /// <summary>
    /// Index 11 in the controller's tag list, so it always carries weight 20.
    /// </summary>
    public static Pedestrian JamesonBourned() {
         return new Pedestrian() {
            tag = pedestrianTypeJamesonBourned,
            displayName = "Jameson Bourned",
            occupation = "Secret Agent",
            bio = "Please don’t list my occupation as secret agent. It would put a lot of lives in danger."
        };
    }
    /// <summary>
    /// Index 13 in the controller's tag list, so it always carries weight 20.
    /// </summary>
    public static Pedestrian Henrietta() {
         return new Pedestrian() {
            tag = pedestrianTypeHenrietta,
            displayName = "Henrietta Wolfenstein",
            occupation = "Actress",
            bio = "Everyone pretends to be someone they’re not, I just get paid for it."
        };
    }

    /// <summary>
    /// Shows the tag constant as its name. Index 35 in the controller's list, so it weighs 20 from
    /// 16 games played.
    /// </summary>
    public static Pedestrian Keith() {
        return new Pedestrian() {
            tag = pedestrianTypeKeith,
            displayName = pedestrianTypeKeith,
            occupation = "Ice Cream Scooper",
            bio = "What makes our Rocky Road artisanal is that is has actual rocks in it. Organic, quarry-to-table rocks."
        };
    }
    /// <summary>
    /// The method name differs from the tag. The tag comes from pedestrianTypeDeltraBravoCooper,
    /// whose value is "DeltaBravoCooper" and which sits at index 44 in the controller's list,
    /// giving weight 20 from 25 games played.
    /// </summary>
    public static Pedestrian DeltaBravo() {
         return new Pedestrian() {
            tag = pedestrianTypeDeltraBravoCooper,
            displayName = "Delta Bravo Cooper",
            occupation = "Army Ranger",
            bio = "I love the army because it’s like a big family that sometimes kills other families. Regular families too!"
        };
    }
    /// <summary>
    /// Shows the tag constant as its name. Index 38 in the controller's list, so it weighs 20 from
    /// 19 games played.
    /// </summary>
    public static Pedestrian Andy() {
        return new Pedestrian() {
            tag = pedestrianTypeAndy,
            displayName = pedestrianTypeAndy,
            occupation = "Video Store Clerk",
            bio = "Streaming and downloading is really killing our business. That and we only carry videos of an old Jewish man working out."
        };
    }
    /// <summary>
    /// Shows the tag constant as its name. Index 36 in the controller's list, so it weighs 20 from
    /// 17 games played.
    /// </summary>
    public static Pedestrian Burt() {
        return new Pedestrian() {
            tag = pedestrianTypeBurt,
            displayName = pedestrianTypeBurt,
            occupation = "Intern",
            bio = "The CFO pushed me off the roof today because he thought it would be funny. This is great experience."
        };
    }

     /// <summary>
     /// Index 3 in the controller's tag list, so it always carries weight 20.
     /// </summary>
     public static Pedestrian EmilioAirhard() {
        return new Pedestrian() {
            tag = pedestrianTypeEmilioAirhard,
            displayName = "Emilio Airhard",
            occupation = "Aspiring Pilot",
            bio = "Did you know you need more than just goggles to be a pilot? I didn’t"
        };
    }
    /// <summary>
    /// Last entry, index 53, in both AllPedos and the controller's list, so it is the last to reach
    /// weight 20, at 34 games played.
    /// </summary>
    public static Pedestrian CumpstonMundt() {
         return new Pedestrian() {
            tag = pedestrianTypeCumpstonMundt,
            displayName = "Cumpston Mundt",
            occupation = "Referee",
            bio = "I’m just an accountant, why is everyone always yelling at me!"
        };
    }
    /// <summary>
    /// Index 32 in the controller's list, but UpdatePedoProbabilities forces its weight to 0
    /// afterwards. The default draw never yields it, and SpawnPedo's hell mode calls this factory
    /// directly instead.
    /// </summary>
    public static Pedestrian Satan() {
        return new Pedestrian() {
            tag = pedestrianTypeSatan,
            displayName = pedestrianTypeSatan,
            occupation = "CEO of Hell",
            bio = "Yes it’s me, Satan! Thanks for saving me! Now back to immolating the world in a cleansing fire."
        };
    }

    /// <summary>
    /// Index 43 in the controller's tag list, so it weighs 20 from 24 games played.
    /// </summary>
    public static Pedestrian NewYorkEddy() {
        return new Pedestrian() {
            tag = pedestrianTypeNewYorkEddy,
            displayName = "New York Eddy",
            occupation = "No one knows, he only talks about New York City",
            bio = "The price of a slice of pizza is always the same as a metro ride! Only in The City!"
        };
    }

    /// <summary>
    /// Index 52 in the controller's tag list, so it weighs 20 from 33 games played.
    /// </summary>
    public static Pedestrian LutherSloat() {
        return new Pedestrian() {
            tag = pedestrianTypeLutherSloat,
            displayName = "Luther Sloat",
            occupation = "Oil Tycoon",
            bio = "I recently shattered my hip while diving into my pool full of money. Thankfully, I was able to pay to have the skeleton removed from an Albanian boy and inserted into me."
        };
    }
    /// <summary>
    /// Index 49 in the controller's tag list, so it weighs 20 from 30 games played.
    /// </summary>
    public static Pedestrian MannySlender() {
         return new Pedestrian() {
            tag = pedestrianTypeMannySlender,
            displayName = "Manny Slender",
            occupation = "Terrifying Monster",
            bio = "I’m not supposed to talk, but they need to put a quote here so ‘Hi’ I guess"
        };
    }
    /// <summary>
    /// Index 48 in the controller's tag list, so it weighs 20 from 29 games played.
    /// </summary>
    public static Pedestrian ScoobyMcBride() {
        return new Pedestrian() {
            tag = pedestrianTypeScoobyMcBride,
            displayName = "Scooby McBride",
            occupation = "Wedding Planner",
            bio = "I’m SO excited for your big day! More excited than YOU, I bet! Maybe I should be the one getting married! hahaahAHAHAHAAHA-"
        };
    }
    /// <summary>
    /// Index 1 in the controller's tag list and always weight 20. The display name is the tag
    /// constant.
    /// </summary>
    public static Pedestrian Skip() {
        return new Pedestrian() {
            tag = pedestrianTypeSkip,
            displayName = pedestrianTypeSkip,
            occupation = "High School Student",
            bio = "Golly shucks! It shore is hard bein’ wholesome in a town where everyone you love is dead."
        };
    }
    /// <summary>
    /// Index 47 in the controller's tag list, so it weighs 20 from 28 games played.
    /// </summary>
    public static Pedestrian HansMiceburger() {
        return new Pedestrian() {
            tag = pedestrianTypeHansMiceburger,
            displayName = "Hans Miceburger",
            occupation = "Chef",
            bio = "People always say, ‘I want my steak to be still mooing!’ but don’t believe them."
        };
    }
    /// <summary>
    /// Index 45 in the controller's tag list, so it weighs 20 from 26 games played.
    /// </summary>
    public static Pedestrian FatherBlade() {
        return new Pedestrian() {
            tag = pedestrianTypeFatherBlade,
            displayName = "Father Blade",
            occupation = "Priest",
            bio = "Between you and me, this is just my cover. I’m trying to get close to God to kill him."
        };
    }
    /// <summary>
    /// Index 2 in the controller's tag list and always weight 20. The display name is the tag
    /// constant.
    /// </summary>
    public static Pedestrian Wyatt() {
        return new Pedestrian() {
            tag = pedestrianTypeWyatt,
            displayName = pedestrianTypeWyatt,
            occupation = "High School Dropout",
            bio = "Cars are higher up on the food chain than people, we deserve this."
        };
    }
    /// <summary>
    /// Index 4 in the controller's tag list and always weight 20. The display name is the tag
    /// constant.
    /// </summary>
    public static Pedestrian Eugene() {
        return new Pedestrian() {
            tag = pedestrianTypeEugene,
            displayName = pedestrianTypeEugene,
            occupation = "Movie Theater Guy",
            bio = "I used to work at the adult movie theater, but I got tired of slipping."
        };
    }

    /// <summary>
    /// The display name is its own literal, not the tag constant, so the two can be spelled
    /// differently. Index 6 in the controller's list, always weight 20.
    /// </summary>
    public static Pedestrian CandiiFoxxx() {
        return new Pedestrian() {
            tag = pedestrianTypeCandiiFoxxx,
            displayName = "CandiiiFoxxx",
            occupation = "Stripper",
            bio = "I may be 80 but I have the skin of a 20-year-old. Well, two of them, added together."
        };
    }

    /// <summary>
    /// Index 16 in the controller's tag list and always weight 20. The display name is the tag
    /// constant.
    /// </summary>
    public static Pedestrian Kathy() {
        return new Pedestrian() {
            tag = pedestrianTypeKathy,
            displayName = pedestrianTypeKathy,
            occupation = "Wine Enthusiast",
            bio = "Boxed wine is too pretentious. The best value wine comes in a can."
        };
    }

    /// <summary>
    /// Index 7 in the controller's tag list, so it always carries weight 20.
    /// </summary>
    public static Pedestrian ChudBrumley() {
        return new Pedestrian() {
            tag = pedestrianTypeChudBrumley,
            displayName = "Chud Brumley",
            occupation = "Adult Man, Definitely Not A Kid On Stilts",
            bio = "Golly gee willikers! It sure is fun to buy cigarettes and vote!"
        };
    }
    /// <summary>
    /// The method is spelled GnarlyCharlie, but the tag value is "GnarelyCharlie"; index 17 in the
    /// controller's list, always weight 20.
    /// </summary>
    public static Pedestrian GnarlyCharlie() {
         return new Pedestrian() {
            tag = pedestrianTypeGnarleyCharlie,
            displayName = "Gnarly Charlie",
            occupation = "Surfer",
            bio = "Surfing is like sex: it’s wet, wild, and there’s a significant chance of injury. Also I do it alone."
        };
    }
    /// <summary>
    /// Index 8 in the controller's tag list and always weight 20. The display name is the tag
    /// constant.
    /// </summary>
    public static Pedestrian Dobbs() {
        return new Pedestrian() {
            tag = pedestrianTypeDobbs,
            displayName = pedestrianTypeDobbs,
            occupation = "Discount Detective",
            bio = "If the kidnapper keeps mailing pieces of the victim, we usually just wait it out and get the whole thing back."
        };
    }
    /// <summary>
    /// Index 9 in the controller's tag list, so it always carries weight 20.
    /// </summary>
    public static Pedestrian DrTamblyn() {
        return new Pedestrian() {
            tag = pedestrianTypeDrTamblyn,
            displayName = "Dr. Tamblyn",
            occupation = "Doctor",
            bio = "I once pulled a football-sized mass from a man’s stomach. It was a football."
        };
    }
    /// <summary>
    /// Index 10 in the controller's tag list and always weight 20. The display name is the tag
    /// constant.
    /// </summary>
    public static Pedestrian Ken() {
        return new Pedestrian() {
            tag = pedestrianTypeKen,
            displayName = pedestrianTypeKen,
            occupation = "Unemployed",
            bio = "I’ve got a new plan for a business, we’ll be literally printing money! That’s the business. Printing money."
        };
    }
    /// <summary>
    /// Bio is set before occupation here; order inside an object initializer has no effect on the
    /// result. Index 12 in the controller's list, always weight 20.
    /// </summary>
    public static Pedestrian ScooterPelligrino() {
        return new Pedestrian() {
            tag = pedestrianTypeScooterPelligrino,
            displayName = pedestrianTypeScooterPelligrino,
            bio = "To join my gang you have to kill a guy. But we won’t tell you which one! Good luck!!",
            occupation = "Biker Gang Leader"
        };
    }
    /// <summary>
    /// The method says Widebottom, but the tag value is "FannyWideBottom". Index 18 in the
    /// controller's list, always weight 20.
    /// </summary>
    public static Pedestrian FannyWidebottom() {
        return new Pedestrian() {
            tag = pedestrianTypeFannyWideBottom,
            displayName = "Fanny Widebottom",
            occupation = "Judge",
            bio = "I bang a hammer and yell. I wear a robe. No one thinks this is weird. This is accepted as normal."
        };
    }

    /// <summary>
    /// Index 19, the last slot that always carries weight 20, because 19 &lt; 20 + 0.
    /// </summary>
    public static Pedestrian KatyaCoolridge() {

        return new Pedestrian() {
            tag = pedestrianTypeKatyaCoolridge,
            displayName = "Katya Coolridge",
            bio = "I don’t see why this town needs traffic lights. We’ll be fine without them.",
            occupation = "City Planner"
        };
    }
    /// <summary>
    /// Index 20, the first entry outside the fixed common group; it reaches weight 20 after a
    /// single game played.
    /// </summary>
    public static Pedestrian AnimeHammond() {
        return new Pedestrian() {
            tag = pedestrianTypeAnimeHammond,
            displayName = "Anime Hammond",
            occupation = "Drummer",
            bio = "I play by the beat of my own drum!! Which has admittedly been a huge source of conflict within the band."
        };
    }
    /// <summary>
    /// Index 22 in the controller's tag list, so it weighs 20 from 3 games played.
    /// </summary>
    public static Pedestrian DreamyPeaches() {
        return new Pedestrian() {
            tag = pedestrianTypeDreamyPeaches,
            displayName = "Dreamy Peaches",
            occupation = "Flight Attendant",
            bio = "Yes, I’m in the Mile High Club. Why do you think the plane did a barrel roll a minute ago?"
        };
    }
    /// <summary>
    /// Index 23 in the controller's tag list, so it weighs 20 from 4 games played.
    /// </summary>
    public static Pedestrian RobinCruelmeister () {
        return new Pedestrian() {
            tag = pedestrianTypeRobinCruelmeister,
            displayName = "Robin Cruelmeister",
            occupation = "Mechanic",
            bio = "I’m sorry but your car had a flat tire so we had to put it down. Also your car was a horse"
        };
    }
    /// <summary>
    /// Index 24 in the controller's tag list, so it weighs 20 from 5 games played. The display name
    /// is the tag constant.
    /// </summary>
    public static Pedestrian Murph() {
        return new Pedestrian() {
            tag = pedestrianTypeMurph,
            displayName = pedestrianTypeMurph,
            occupation = "Discount Detective",
            bio = "I don’t think of myself as a terrible detective, I think of myself as a man capable of great forgiveness."
        };
    }
    /// <summary>
    /// Index 25 in the controller's tag list, so it weighs 20 from 6 games played.
    /// </summary>
    public static Pedestrian KarateFrank () {
        return new Pedestrian() {
            tag = pedestrianTypeKarateFrank,
            displayName = "Karate Frank",
            occupation = "Karate Master",
            bio = "95% of karate is knowing when NOT to fight. That’s why I never learned karate."
        };
    }
    /// <summary>
    /// The tag value starts lowercase ("chesterButtmeat"), unlike the method name. Index 28 in the
    /// controller's list, weight 20 from 9 games played.
    /// </summary>
    public static Pedestrian ChesterButtMeat() {
        return new Pedestrian() {
            tag = pedestrianTypeChesterButtmeat,
            displayName = "Chester Buttmeat",
            occupation = "Bodybuilder",
            bio = "The most important muscle… is your heart. The second most important is the brain. Third is quads."
        };
    }
    /// <summary>
    /// Index 29 in the controller's tag list, so it weighs 20 from 10 games played.
    /// </summary>
    public static Pedestrian HankKojima() {
        return new Pedestrian() {
            tag = pedestrianTypeHankKojima,
            displayName = "Hank Kojima",
            occupation = "Mayor",
            bio = "I lost the key to the city, I’ll have to call the next town over for our spare."
        };
    }
    /// <summary>
    /// The tag value is "attayboyJones", spelled differently from the method name. Index 30 in the
    /// controller's list, weight 20 from 11 games played.
    /// </summary>
    public static Pedestrian AttaboyJones() {
         return new Pedestrian() {
            tag = pedestrianTypeAttaboyJones,
            displayName = "Attaboy Jones",
            occupation = "Human with a Dog Brain",
            bio = "Attaboy Jones is a good boy!! A very, very good boy!"
        };
    }
    /// <summary>
    /// The tag value starts lowercase. Index 31 in the controller's list, so it weighs 20 from 12
    /// games played.
    /// </summary>
    public static Pedestrian BillyStriker() {
        return new Pedestrian() {
            tag = pedestrianTypeBillyStriker,
            displayName = "Billy Striker",
            occupation = "Arsonist",
            bio = "Favorite thing I’ve ever burned down is a toy store. Worst thing was a rubber mill. Biggest was Chicago. I’m 147 years old."
        };
    }
    /// <summary>
    /// The method ends in "Pacmann" but the tag value is "rufusPacman"; index 34, weight 20 from 15
    /// games played.
    /// </summary>
    public static Pedestrian RufusPacmann() {
        return new Pedestrian() {
            tag = pedestrianTypeRufusPacman,
            displayName = "Rufus Pacmann",
            occupation = "Professional Videogame Streamer",
            bio = "I scream in terror for internet money. I can never stop screaming. My nightmare never ends."
        };
    }
    /// <summary>
    /// The tag value starts lowercase. Index 37 in the controller's list, so it weighs 20 from 18
    /// games played.
    /// </summary>
    public static Pedestrian SenatorBiggs() {
        return new Pedestrian() {
            tag = pedestrianTypeSenatorBiggs,
            displayName = "Senator Biggs",
            occupation = "Senator",
            bio = "It’s not corruption! It’s the poor’s fault they can’t buy my vote"
        };
    }
    /// <summary>
    /// Index 39 in the controller's tag list, so it weighs 20 from 20 games played.
    /// </summary>
    public static Pedestrian ButchWoodmouth() {
        return new Pedestrian() {
            tag = pedestrianTypeButchWoodmouth,
            displayName = "Butch Woodmouth",
            occupation = "Lumberjack",
            bio = "A tree killed my father and I will not rest until I destroy every one!"
        };
    }
    /// <summary>
    /// The display name holds escaped quote characters, while the tag is plain. Index 40 in the
    /// controller's list, weight 20 from 21 games played.
    /// </summary>
    public static Pedestrian FerrariCarThiefMcCarthy() {
        return new Pedestrian() {
            tag = pedestrianTypeFerrariCarThiefMcCarthy,
            displayName = "Ferrari \"Car Thief\" McCarthy",
            occupation = "Insurance Saleswoman",
            bio = "Yes, my middle name is Car Thief. No, I’ve never stolen a car. Can we please get to my presentation?!"
        };
    }
    /// <summary>
    /// The tag value starts lowercase. Index 41 in the controller's list, so it weighs 20 from 22
    /// games played.
    /// </summary>
    public static Pedestrian LanceUnderboob() {
        return new Pedestrian() {
            tag = pedestrianTypeLanceUnderboob,
            displayName = "Lance Underboob",
            occupation = "Sports Photographer",
            bio = "Everyone says that being a photographer isn’t as easy as it looks, but get this: it totally is."
        };
    }
    /// <summary>
    /// Index 42 in the controller's tag list, so it weighs 20 from 23 games played.
    /// </summary>
    public static Pedestrian CoyoteSlim() {
        return new Pedestrian() {
            tag = pedestrianTypeCoyoteSlim,
            displayName = "Coyote Slim",
            occupation = "Lead Singer",
            bio = "This next song is dedicated to the big guy upstairs! His name is Butch, he rents the room above this bar and sells amazing drugs."
        };
    }

    /// <summary>
    /// Index 51 in the controller's tag list, so it weighs 20 from 32 games played.
    /// </summary>
    public static Pedestrian AnnieRichter() {
        return new Pedestrian() {
            tag = pedestrianTypeAnnieRichter,
            displayName = "Annie Richter, the Boa Constrictor",
            occupation = "Professional Wrestler",
            bio = "Sure, wrestling might not be totally real, but Shakespeare is fake and people still go to plays. In fact, our next primetime special is based on King Lear."
        };
    }
}
