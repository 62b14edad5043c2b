/*
 * Holds a fixed catalogue of 24 game entries for minigame cards, keyed 1 to 24 and split into
 * twelve Real and twelve Fake entries. The static constructor fills the dictionary once, before
 * either GetGame overload first runs. Callers either fetch one entry by its key or pass a score
 * that picks the Real or Fake pool. In the score case, the filtered key and entry pairs go to the
 * Random extension and one pair is returned. ReviewInfo and GameInfo are plain field holders with
 * no logic.
 */
using System.Collections.Generic;
using System.Linq;

//Database of all games to be used in any minigame cards in the game.
public static class GameDatabase
{
    /// <summary>
    /// Picks the pool in GetGame(float): Real entries are served at high scores, Fake entries at
    /// low ones.
    /// </summary>
    public enum GameType { Fake, Real }
    /// <summary>
    /// Keys are the ids callers pass to GetGame(int); they start at 1, so 0 is not a valid id.
    /// </summary>
    private static Dictionary<int,GameInfo> gameDir;

    /// <summary>
    /// Runs once, before the first access to the class. Dictionary.Add throws ArgumentException on
    /// a repeated key, so a new entry needs an unused key. A throw here turns every later use of
    /// the class into a TypeInitializationException.
    /// </summary>
    static GameDatabase()
    {
        gameDir = new Dictionary<int, GameInfo>();

        // Keys 1 and 2 are Real entries with a link and a named review author; the Real block
        // resumes at 15.
        gameDir.Add(1, new GameInfo()
        {
            gameName = "Midnight Delivery",
            studioName = "GalleRen",
            genre = "Puzzle, Winter, Boxes",
            releaseYear = 2015,
            url = "http://galleren.com/midnight-delivery/",
            reviewInfo = new ReviewInfo()
            {
                review = "Boxes, cats and mailmen. Flip crates and flipping out!",
                reviewAuthor = "The flippin man"
            },
            gameType = GameType.Real
        });
        gameDir.Add(2, new GameInfo()
        {
            gameName = "Rad Rodgers",
            studioName = "Interceptor",
            genre = "Rad platformer!",
            releaseYear = 2016,
            url = "http://www.shacknews.com/article/96645/rad-rogers-is-the-modern-version-of-commander-keen-you-secretly-wanted",
            reviewInfo = new ReviewInfo()
            {
                review = "Rad Rogers is the modern version of Commander Keen you secretly wanted",
                reviewAuthor = "Shack News"
            },
            gameType = GameType.Real
        });
        // Keys 3 through 14 form the Fake pool, and each of them leaves url empty.
        gameDir.Add(3, new GameInfo()
        {
            gameName = "Doll House Simulator",
            studioName = "Evil Corporation",
            genre = "Simulator or real life?",
            releaseYear = 2000,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "Wife caught you cheating? High five until she forgives you!",
                reviewAuthor = "DLC man"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(4, new GameInfo()
        {
            gameName = "Dust Offensive 2",
            studioName = "Wrench",
            genre = "FPS, Shooter, Multiplayer",
            releaseYear = 2012,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "Rush B!",
                reviewAuthor = "Dimitri"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(5, new GameInfo()
        {
            gameName = "Pocket Monsters",
            studioName = "Nin-10-do",
            genre = "Adventure, Collector, Single player",
            releaseYear = 2012,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "Collect all 800+ monsters and get breeding!",
                reviewAuthor = "Bob"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(6, new GameInfo()
        {
            gameName = "The Devil",
            studioName = "Buzzard",
            genre = "Co-op, Hack & Slash, Loot Grinding",
            releaseYear = 2010,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "If it's not a legendary item, it's not worth it!",
                reviewAuthor = "Dimitri"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(7, new GameInfo()
        {
            gameName = "Life",
            studioName = "God",
            genre = "FPS, Multiplayer, Simulator",
            releaseYear = 2017,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "True Next-gen VR Experience, Amazing graphics, gameplay sucks though",
                reviewAuthor = "Average Human"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(8, new GameInfo()
        {
            gameName = "Flight Simulator",
            studioName = "Microchip",
            genre = "Simulator",
            releaseYear = 2002,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "They've updated it",
                reviewAuthor = "The Coffee Addict"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(9, new GameInfo()
        {
            gameName = "Souls of Darkness",
            studioName = "Death Mechanics",
            genre = "Action, Adventure, RPG, Survival",
            releaseYear = 2015,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "This game will tear you a new console",
                reviewAuthor = "The Sadomasochist"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(10, new GameInfo()
        {
            gameName = "Intoxicated",
            studioName = "Johnity",
            genre = "Driving, Simulation, Testing",
            releaseYear = 2016,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "Closed course race track with drunken mechanics, macabre with the city DLC",
                reviewAuthor = "The Coffee Addict"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(11, new GameInfo()
        {
            gameName = "Grand Theft Manual",
            studioName = "R*",
            genre = "Open world, Action, Adventure",
            releaseYear = 2014,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "A game where you can steal, shoot and create massive explosions. Yet you end up on the golf course",
                reviewAuthor = "In-Game Reviewer"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(12, new GameInfo()
        {
            gameName = "Hack-a-tron",
            studioName = "Intraversion Hardware",
            genre = "Hacking, Conspiracy, Mind-game",
            releaseYear = 2013,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "00110101 00101111 00110111",
                reviewAuthor = "Hackerman"
            },
            gameType = GameType.Fake
        });
        gameDir.Add(13, new GameInfo()
        {
            gameName = "Epidemic Factory",
            studioName = "Bio Crafting, Strategy",
            genre = "Crafting",
            releaseYear = 2016,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "\"Apple Pie\" has successfully eliminated all life on Earth",
                reviewAuthor = "The Biochemist"
            },
            gameType = GameType.Fake
        });
        // Key 14 closes the Fake pool; keys 15 to 24 are all Real.
        gameDir.Add(14, new GameInfo()
        {
            gameName = "Bob",
            studioName = "Bob, LLC",
            genre = "Casual, Indie, Adventure, RPG",
            releaseYear = 1999,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "It's a game about Bob, Bob made this",
                reviewAuthor = "Alice"
            },
            gameType = GameType.Fake
        });
        // From key 15 on, studioName is empty on each entry and several also leave reviewAuthor
        // empty, so display code cannot rely on either being filled.
        gameDir.Add(15, new GameInfo()
        {
            gameName = "Enter the Black Hole",
            studioName = string.Empty,
            genre = "Arcade, Story",
            releaseYear = 2016,
            url = "http://www.gm48.net/game/?id=203",
            reviewInfo = new ReviewInfo()
            {
                review = "Not terribly original gameplay, but it was solid.",
                reviewAuthor = string.Empty
            },
            gameType = GameType.Real
        });
        gameDir.Add(16, new GameInfo()
        {
            gameName = "Bouncy Lasers",
            studioName = string.Empty,
            genre = "Laser puzzler",
            releaseYear = 2016,
            url = "https://BouncyLasers.com",
            reviewInfo = new ReviewInfo()
            {
                review = "This game is so easy I bounced through over 100 levels in one night",
                reviewAuthor = string.Empty
            },
            gameType = GameType.Real
        });
        gameDir.Add(17, new GameInfo()
        {
            gameName = "Justin Space",
            studioName = string.Empty,
            genre = "Arcade, Action",
            releaseYear = 2016,
            url = "http://justinspacegame.com/",
            reviewInfo = new ReviewInfo()
            {
                review = "The best inevitable death I've ever tried to escape!",
                reviewAuthor = "Someone important"
            },
            gameType = GameType.Real
        });
        gameDir.Add(18, new GameInfo()
        {
            gameName = "Block Amok",
            studioName = string.Empty,
            genre = "Action, Puzzle",
            releaseYear = 2015,
            url = "http://www.allcapsgames.com",
            reviewInfo = new ReviewInfo()
            {
                review = "I'm a sheep",
                reviewAuthor = "Anonymous android reviewer"
            },
            gameType = GameType.Real
        });
        gameDir.Add(19, new GameInfo()
        {
            gameName = "Formula XD",
            studioName = string.Empty,
            genre = "Sports",
            releaseYear = 2017,
            url = "http://sports-game.example/formulaxd/",
            reviewInfo = new ReviewInfo()
            {
                review = "This puntastic sports strategy game is by no means the most impressive in its class, but there's a real oddball charm to it that we all loved.",
                reviewAuthor = string.Empty
            },
            gameType = GameType.Real
        });
        gameDir.Add(20, new GameInfo()
        {
            gameName = "Rocket Riot",
            studioName = string.Empty,
            genre = "Arcade Action",
            releaseYear = 2016,
            url = "http://www.rocketriot.com",
            reviewInfo = new ReviewInfo()
            {
                review = "Rocket Riot is simple arcade fun candy coated with brilliant pixel art",
                reviewAuthor = string.Empty
            },
            gameType = GameType.Real
        });
        // Key 21 is the only Real entry with an empty url, so an empty url does not by itself mean
        // an entry is Fake.
        gameDir.Add(21, new GameInfo()
        {
            gameName = "Turret Sector",
            studioName = string.Empty,
            genre = "Tower Defence",
            releaseYear = 2017,
            url = string.Empty,
            reviewInfo = new ReviewInfo()
            {
                review = "Innovative action-packed robot shooter of epic proportions",
                reviewAuthor = "Sam Ferris"
            },
            gameType = GameType.Real
        });
        gameDir.Add(22, new GameInfo()
        {
            gameName = "Crystal Hunt",
            studioName = string.Empty,
            genre = "Action, Platformer",
            releaseYear = 2016,
            url = "http://mobidus.nl/?page_id=39",
            reviewInfo = new ReviewInfo()
            {
                review = "This is truly an achievement",
                reviewAuthor = "Sam Ferris"
            },
            gameType = GameType.Real
        });
        gameDir.Add(23, new GameInfo()
        {
            gameName = "Fuzzy Hop",
            studioName = string.Empty,
            genre = "Platform",
            releaseYear = 2016,
            url = "http://www.grafosgames.com",
            reviewInfo = new ReviewInfo()
            {
                review = "Addictive This game is awesome for when I want to just chill out and not have to think too much! Really enjoy the graphics",
                reviewAuthor = string.Empty
            },
            gameType = GameType.Real
        });
        // Key 24 is the highest id, so GetGame(int) accepts 1 to 24.
        gameDir.Add(24, new GameInfo()
        {
            gameName = "Ghost Bandits Attack",
            studioName = string.Empty,
            genre = "Action",
            releaseYear = 2016,
            url = "http://ghostbanditsattack.com",
            reviewInfo = new ReviewInfo()
            {
                review = "Really Fun Game, Must Try",
                reviewAuthor = string.Empty
            },
            gameType = GameType.Real
        });
    }
    /// <summary>
    /// Uses the dictionary indexer, so an id outside 1 to 24 throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public static GameInfo GetGame(int index)
    {
        return gameDir[index];
    }
    
    /// <summary>
    /// Returns the key together with the entry, and GetGame(int) accepts that key to fetch the same
    /// game again.
    /// </summary>
    public static KeyValuePair<int,GameInfo> GetGame(float effectScore)
    {
        // The boundary is inclusive: 0.63 draws from the Real pool and 0.62 from the Fake pool. A
        // NaN score fails the comparison and falls to Fake.
        if (effectScore >= 0.63f)
        {
            // The filter is rebuilt on each call, so the twelve Real entries are the candidates
            // here.
            return gameDir.Where(x => x.Value.gameType == GameType.Real).Random();
        }
        else
        {
            // Both pools hold twelve entries and the dictionary is only filled in the constructor,
            // so neither filter ever passes an empty sequence to Random.
            return gameDir.Where(x => x.Value.gameType == GameType.Fake).Random();
        }
    }

    /// <summary>
    /// Review text and author for a card; the author may be an empty string.
    /// </summary>
    public class ReviewInfo
    {
        public string review;
        public string reviewAuthor;
    }
    /// <summary>
    /// One catalogue entry. The fields are public and mutable, and both GetGame overloads hand out
    /// the stored instance itself. A caller changing a field therefore changes it for every later
    /// lookup.
    /// </summary>
    public class GameInfo
    {
        public string gameName;
        public string studioName;
        /// <summary>
        /// A single free-text string, comma-separated in most entries, which this code never
        /// parses.
        /// </summary>
        public string genre;
        /// <summary>
        /// A plain int with no range check.
        /// </summary>
        public int releaseYear;
        /// <summary>
        /// Every entry in the constructor sets this, so it is non-null for each catalogue game.
        /// </summary>
        public ReviewInfo reviewInfo;
        /// <summary>
        /// Entries without a link hold an empty string here rather than null.
        /// </summary>
        public string url;
        /// <summary>
        /// The only field GetGame(float) inspects when choosing a pool.
        /// </summary>
        public GameType gameType;
    }
}
