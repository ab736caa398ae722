/*
 * Builds random drivers and engineers from configuration data, prices their contracts, and
 * composes their layered portrait sprites. InitData must run first. It parses the tuning JSON into
 * ranges and points-per-level values, and through InitPhoto it loads the portrait part lists from
 * a Resources asset; the range-based generators read those fields and fail on null before then.
 * GenerateDriver and GenerateEngineer collect random attributes in a dictionary keyed by the ATTR_
 * constants, serialize it to JSON and pass that string to the Driver or Engineer constructor. A
 * photo string is a list of part ids joined by '|'. GetSprite and the coroutine _GenSpriteAsync
 * blend those parts bottom to top into one texture and cache it in SpritesCache under the whole
 * string. Name and surname lists are loaded per country code on first use and kept in two
 * dictionaries.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using PrineFen.TeamMembersMarket;
using IxvoZo;
using TalleTix;
using IPMiniJSON;
using UnityEngine;

namespace PrineFen.TeamMembers
{
    /// <summary>
    /// Keeps all loaded configuration as instance state of the singleton. GetSpriteAsync calls
    /// StartCoroutine on this instance, so it must be active when sprite generation starts.
    /// </summary>
    public class TeamMemberToolbox : InstantiatedSingleton<TeamMemberToolbox>
    {
        /// <summary>
        /// Field names of a serialized team member record. The generators below write these keys
        /// into the dictionary they serialize, so changing a value changes the JSON that Driver and
        /// Engineer receive.
        /// </summary>
        public const string ATTR_ID = "id";
        public const string ATTR_NAME = "name";
        public const string ATTR_SURNAME = "surname";
        public const string ATTR_PHOTO = "photo";
        public const string ATTR_AGE = "age";
        public const string ATTR_MORALE = "morale";
        public const string ATTR_TALENT = "talent";
        public const string ATTR_SALARY = "salary";
        public const string ATTR_CURRENT_SALARY = "currentSalary";
        public const string ATTR_PAYED_SALARY = "payedSalary";
        public const string ATTR_BASE_VALUE = "baseValue";
        public const string ATTR_DINER_COST = "dinerCost";
        public const string ATTR_CONTRACT_OFFER = "contractOffer";
        public const string ATTR_CONTRACT_LENGTH = "contractLength";
        public const string ATTR_CONTRACT_LENGTH_OFFER = "contractLengthOffer";
        public const string ATTR_SKILLS = "skills";
        public const string ATTR_CAN_RETIRE = "canRetire";
        public const string ATTR_COUNTRY_CODE = "countryCode";
        public const string ATTR_BOOKMARKED = "bookmarked";
        public const string ATTR_CONTRACT_STATUS = "contractStatus";
        public const string ATTR_REMAINIG_CONTRACT_EVALUATION_TIME = "remainingContractEvaluationTime";
        public const string ATTR_REMAINIG_COUNTERSIGN_TIME = "remainingCountersignTime";
        public const string ATTR_CONTRACT_REJECTIONS = "contractRejections";

        /// <summary>
        /// Field names inside one serialized skill entry.
        /// </summary>
        public const string ATTR_SKILL_TYPE = "type";
        public const string ATTR_SKILL_TOTAL_POINTS = "totalPoints";
        public const string ATTR_SKILL_START_POINTS = "startPoints";
        public const string ATTR_SKILL_LEVEL = "level";
        public const string ATTR_MAX_SKILL_LEVEL = "maxLevel";
        public const string ATTR_SKILL_UNSPENT_POINTS = "unspentPoints";
        public const string ATTR_SKILL_POINTS_PER_LEVEL = "pointsPerLevel";

        /// <summary>
        /// Keys of the tuning JSON. InitData reads the names, surnames and country codes, every
        /// range, the four points-per-level values and the rejection limit. A range is a JSON array
        /// whose first two numbers are its lower and upper bound.
        /// </summary>
        public const string ATTR_NAMES = "names";
        public const string ATTR_SURNAMES = "surnames";
        public const string ATTR_DRIVER_HAIRS = "driverHairs";
        public const string ATTR_DRIVER_FACES = "driverFaces";
        public const string ATTR_DRIVER_BEARDS = "driverBeards";
        public const string ATTR_DRIVER_EYES = "driverEyes";
        public const string ATTR_DRIVER_EYEBROWS = "driverEyebrows";
        public const string ATTR_ENGINEER_HAIRS = "engineerHairs";
        public const string ATTR_ENGINEER_FACES = "engineerFaces";
        public const string ATTR_ENGINEER_BEARDS = "engineerBeards";
        public const string ATTR_ENGINEER_EYES = "engineerEyes";
        public const string ATTR_ROOKIE_AGE_RANGE = "rookieAgeRange";
        public const string ATTR_PRO_AGE_RANGE = "proAgeRange";
        public const string ATTR_LEGEND_AGE_RANGE = "legendAgeRange";
        public const string ATTR_RETIRE_AGE_RANGE = "retireAgeRange";
        public const string ATTR_ROOKIE_SKILL_RANGE1 = "rookieSkillRange1";
        public const string ATTR_ROOKIE_SKILL_RANGE2 = "rookieSkillRange2";
        public const string ATTR_ROOKIE_SKILL_RANGE3 = "rookieSkillRange3";
        public const string ATTR_PRO_SKILL_RANGE1 = "proSkillRange1";
        public const string ATTR_PRO_SKILL_RANGE2 = "proSkillRange2";
        public const string ATTR_PRO_SKILL_RANGE3 = "proSkillRange3";
        public const string ATTR_LEGEND_SKILL_RANGE1 = "legendSkillRange1";
        public const string ATTR_LEGEND_SKILL_RANGE2 = "legendSkillRange2";
        public const string ATTR_LEGEND_SKILL_RANGE3 = "legendSkillRange3";
        public const string ATTR_ENGINEER_SKILL_RANGE1 = "engineerSkillRange1";
        public const string ATTR_ENGINEER_SKILL_RANGE2 = "engineerSkillRange2";
        public const string ATTR_ENGINEER_SKILL_RANGE3 = "engineerSkillRange3";
        public const string ATTR_COUNTRY_CODES = "countryCodes";
        public const string ATTR_ROOKIE_CONTRACT_LENGTH_RANGE = "rookieContractLengthRange";
        public const string ATTR_PRO_CONTRACT_LENGTH_RANGE = "proContractLengthRange";
        public const string ATTR_LEGEND_CONTRACT_LENGTH_RANGE = "legendContractLengthRange";
        public const string ATTR_TALENT_RANGE = "talentRange";
        public const string ATTR_ROOKIE_POINTS_PER_LEVEL = "rookiePointsPerLevel";
        public const string ATTR_PRO_POINTS_PER_LEVEL = "proPointsPerLevel";
        public const string ATTR_LEGEND_POINTS_PER_LEVEL = "legendPointsPerLevel";
        public const string ATTR_ENGINEER_POINTS_PER_LEVEL = "engineerPointsPerLevel";
        public const string ATTR_MAX_DRIVER_REJECTED_CONTRACTS = "maxDriverRejectedContracts";
        /// <summary>
        /// Also tuning-JSON keys, read by InitData in the same way as the ATTR_ range keys.
        /// </summary>
        public const string MORALE_LOW_RANGE = "moraleLowRange";
        public const string MORALE_NORMAL_RANGE = "moraleNormalRange";
        public const string MORALE_HIGH_RANGE = "moraleHighRange";

        /// <summary>
        /// Top-level keys and part abbreviations of the Configuration/PhotoConfiguration asset.
        /// InitPhoto matches each part key against these abbreviations; the driver switch has no
        /// headset case.
        /// </summary>
        public const string ATTR_PHOTO_DRIVERS = "drivers";
        public const string ATTR_PHOTO_ENGINEERS = "engineers";
        public const string PHOTO_FACE_ABBR = "fa";
        public const string PHOTO_HAIRS_ABBR = "ha";
        public const string PHOTO_BEARD_ABBR = "be";
        public const string PHOTO_EYES_ABBR = "ey";
        public const string PHOTO_EYEBROWS_ABBR = "eb";
        public const string PHOTO_HEADSET_ABBR = "hs";
        /// <summary>
        /// Portrait type strings. The photo generators in this class take their type from the keys
        /// InitPhoto loaded, not from these arrays, and the arrays are public static and not
        /// readonly.
        /// </summary>
        public static string[] PHOTO_TYPES = {"afro/big", "afro/thin", "europe/big", "europe/thin", "oriental/big", "oriental/thin"};
        public static string[] PHOTO_TYPES_ENG = {"afro", "europe", "oriental"};
        /// <summary>
        /// Configuration copied out of the tuning JSON by InitData; each stays null until InitData
        /// runs.
        /// </summary>
        private string[] _names;
        private string[] _surnames;
        private string[] _countryCodes;
        /// <summary>
        /// Portrait part ids per type: the key is a type key from the photo configuration and the
        /// list holds the ids the photo generators pick from. InitPhoto replaces all eleven of
        /// these dictionaries on each call.
        /// </summary>
        private Dictionary<string, List<string>> _engineerFaces;
        private Dictionary<string, List<string>> _engineerHairs;
        private Dictionary<string, List<string>> _engineerBeards;
        private Dictionary<string, List<string>> _engineerEyes;
        private Dictionary<string, List<string>> _engineerEyebrows;
        private Dictionary<string, List<string>> _engineerHeadset;
        private Dictionary<string, List<string>> _driverFaces;
        private Dictionary<string, List<string>> _driverHairs;
        private Dictionary<string, List<string>> _driverBeards;
        private Dictionary<string, List<string>> _driverEyes;
        private Dictionary<string, List<string>> _driverEyebrows;
        /// <summary>
        /// Inclusive ranges: index 0 is the lower bound and index 1 the upper bound. The generators
        /// add 1 to the upper bound because the int overload of Random.Range excludes its maximum.
        /// </summary>
        private int[] _rookieAgeRange;
        private int[] _proAgeRange;
        private int[] _legendAgeRange;
        private int[] _retireAgeRange;
        private int[] _rookieSkillRange1;
        private int[] _rookieSkillRange2;
        private int[] _rookieSkillRange3;
        private int[] _proSkillRange1;
        private int[] _proSkillRange2;
        private int[] _proSkillRange3;
        private int[] _legendSkillRange1;
        private int[] _legendSkillRange2;
        private int[] _legendSkillRange3;
        private int[] _engineerSkillRange1;
        private int[] _engineerSkillRange2;
        private int[] _engineerSkillRange3;
        private int[] _moraleLowRange;
        private int[] _moraleNormalRange;
        private int[] _moraleHighRange;
        private int[] _talentRange;
        private int[] _rookieContractLengthRange;
        private int[] _proContractLengthRange;
        private int[] _legendContractLengthRange;
        /// <summary>
        /// Points needed per skill level for each tier; the generators store this value in every
        /// TeamMemberSkill they build.
        /// </summary>
        private int _rookiePointsPerLevel;
        private int _proPointsPerLevel;
        private int _legendPointsPerLevel;
        private int _engineerPointsPerLevel;
        /// <summary>
        /// Upper limit of contract rejections, taken from the tuning JSON and exposed through
        /// MaxDriverRejectedContracts.
        /// </summary>
        private int _maxDriverRejectedContracts;

        /// <summary>
        /// Name and surname lists cached by country code exactly as passed in. GenerateName and
        /// GenerateSurname fill them on first request, so each Resources asset is parsed once per
        /// key.
        /// </summary>
        private Dictionary<string, List<object>> _namesNational = new Dictionary<string, List<object>>();
        private Dictionary<string, List<object>> _surnamesNational = new Dictionary<string, List<object>>();

        /// <summary>
        /// Skill order for randomly generated drivers. GenerateDriverSkills sizes its output array
        /// from this list and fills it in this order.
        /// </summary>
        private readonly SkillType[] _driverSkillTypes = 
        {
            SkillType.Attack,
            SkillType.Defense,
            SkillType.Stamina,
            SkillType.Technique
        };

        /// <summary>
        /// Engineer skills. Besides fixing the output order, this is the set GenerateEngineerSkills
        /// accepts as a main skill.
        /// </summary>
        private readonly SkillType[] _engineerSkillTypes = 
        {
            SkillType.Power,
            SkillType.Efficiency,
            SkillType.Chassis
        };

        /// <summary>
        /// Looks up the flag sprite under "Sprites/Flags/" plus the raw country code, so code "fr"
        /// gives the key "Sprites/Flags/fr".
        /// </summary>
        public UnityEngine.Sprite GetFlag(ICountryable teamMember)
        {
            string flagCode = string.Format("{0}{1}", "Sprites/Flags/", teamMember.CountryCode);
            return SpritesCache.Instance.GetItemWithKey(flagCode);
        }

        // Localized Country
        public string GetLocalizedCountry(ICountryable teamMember)
        {
            // Builds the translation key "Country." plus the lower-cased code, so "FR" and "fr"
            // resolve to the same entry. A null code throws on ToLowerInvariant.
            string cc = teamMember.CountryCode;
            return Translate.l(string.Format("Country.{0}", cc.ToLowerInvariant()), false);
        }

        /// <summary>
        /// Parses the tuning JSON and fills every configuration field. A missing key throws
        /// KeyNotFoundException from the dictionary indexer, and a number that is not boxed as a
        /// long throws on the unboxing cast. Photo lists come from a separate Resources asset, not
        /// from serializedData.
        /// </summary>
        public void InitData(string serializedData)
        {
            Dictionary<string, object> dict = Json.Deserialize(serializedData) as Dictionary<string, object>;

            // Names
            List<string> nl = ((List<object>)dict[ATTR_NAMES]).Select(s => (string)s).ToList();
            // GenerateName and GenerateSurname load their lists per country rather than reading
            // this array or the surname array.
            _names = nl.ToArray();

            // Surnames
            nl = ((List<object>)dict[ATTR_SURNAMES]).Select(s => (string)s).ToList();
            _surnames = nl.ToArray();

            // CountryCodes
            nl = ((List<object>)dict[ATTR_COUNTRY_CODES]).Select(s => (string)s).ToList();
            // GenerateCountryCode picks uniformly from this pool, so a code listed twice is twice
            // as likely. Each code also needs matching Names/ and Surnames/ assets for the name
            // generators.
            _countryCodes = nl.ToArray();

            // Photo
            InitPhoto();

            // Driver Ages
            List<long> ll = ((List<object>)dict[ATTR_ROOKIE_AGE_RANGE]).Select(s => (long)s).ToList();
            // Each element is unboxed as a long and then narrowed to int, because the parser
            // returns integers boxed as longs. InitPhoto has already run at this point, so the
            // photo tables are loaded even if a later key is missing and throws.
            _rookieAgeRange = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_PRO_AGE_RANGE]).Select(s => (long)s).ToList();
            _proAgeRange = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_LEGEND_AGE_RANGE]).Select(s => (long)s).ToList();
            _legendAgeRange = ll.ConvertAll(l => (int)l).ToArray();

            // Retire Age
            ll = ((List<object>)dict[ATTR_RETIRE_AGE_RANGE]).Select(s => (long)s).ToList();
            _retireAgeRange = ll.ConvertAll(l => (int)l).ToArray();

            // Driver Rookie Skills
            ll = ((List<object>)dict[ATTR_ROOKIE_SKILL_RANGE1]).Select(s => (long)s).ToList();
            // Three skill bands per tier. GenerateDriverSkill picks one band per skill and draws
            // totalPoints uniformly within it.
            _rookieSkillRange1 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_ROOKIE_SKILL_RANGE2]).Select(s => (long)s).ToList();
            _rookieSkillRange2 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_ROOKIE_SKILL_RANGE3]).Select(s => (long)s).ToList();
            _rookieSkillRange3 = ll.ConvertAll(l => (int)l).ToArray();

            // Driver Pro Skills
            ll = ((List<object>)dict[ATTR_PRO_SKILL_RANGE1]).Select(s => (long)s).ToList();
            _proSkillRange1 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_PRO_SKILL_RANGE2]).Select(s => (long)s).ToList();
            _proSkillRange2 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_PRO_SKILL_RANGE3]).Select(s => (long)s).ToList();
            _proSkillRange3 = ll.ConvertAll(l => (int)l).ToArray();

            // Driver Legend Skills
            ll = ((List<object>)dict[ATTR_LEGEND_SKILL_RANGE1]).Select(s => (long)s).ToList();
            _legendSkillRange1 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_LEGEND_SKILL_RANGE2]).Select(s => (long)s).ToList();
            _legendSkillRange2 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_LEGEND_SKILL_RANGE3]).Select(s => (long)s).ToList();
            _legendSkillRange3 = ll.ConvertAll(l => (int)l).ToArray();

            // Engineer Skills
            ll = ((List<object>)dict[ATTR_ENGINEER_SKILL_RANGE1]).Select(s => (long)s).ToList();
            // GenerateEngineerSkill draws from these bands for a lead engineer's main skill, and
            // from band 3 for all skills of a master.
            _engineerSkillRange1 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_ENGINEER_SKILL_RANGE2]).Select(s => (long)s).ToList();
            _engineerSkillRange2 = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_ENGINEER_SKILL_RANGE3]).Select(s => (long)s).ToList();
            _engineerSkillRange3 = ll.ConvertAll(l => (int)l).ToArray();

            // Driver Rookie Contract
            ll = ((List<object>)dict[ATTR_ROOKIE_CONTRACT_LENGTH_RANGE]).Select(s => (long)s).ToList();
            // Contract length bounds per tier, drawn inclusively by GenerateDriverContractLength;
            // engineers always get length 1 instead.
            _rookieContractLengthRange = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_PRO_CONTRACT_LENGTH_RANGE]).Select(s => (long)s).ToList();
            _proContractLengthRange = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[ATTR_LEGEND_CONTRACT_LENGTH_RANGE]).Select(s => (long)s).ToList();
            _legendContractLengthRange = ll.ConvertAll(l => (int)l).ToArray();

            //Morale Range
            ll = ((List<object>)dict[MORALE_LOW_RANGE]).Select(s => (long)s).ToList();
            // GenerateDriverMorale draws from the normal band; the low and high bands are reached
            // through their properties.
            _moraleLowRange = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[MORALE_NORMAL_RANGE]).Select(s => (long)s).ToList();
            _moraleNormalRange = ll.ConvertAll(l => (int)l).ToArray();
            ll = ((List<object>)dict[MORALE_HIGH_RANGE]).Select(s => (long)s).ToList();
            _moraleHighRange = ll.ConvertAll(l => (int)l).ToArray();

            // Driver Talent
            ll = ((List<object>)dict[ATTR_TALENT_RANGE]).Select(s => (long)s).ToList();
            // Talent bounds used by GenerateDriverTalent, inclusive at both ends.
            _talentRange = ll.ConvertAll(l => (int)l).ToArray();

            // Points per level
            _rookiePointsPerLevel = (int)((long)dict[ATTR_ROOKIE_POINTS_PER_LEVEL]);
            // These values become each generated skill's pointsPerLevel.
            // GetFinancialValue(IDriver) divides by the Attack skill's value, so a zero there
            // makes its multiplier infinite.
            _proPointsPerLevel = (int)((long)dict[ATTR_PRO_POINTS_PER_LEVEL]);
            _legendPointsPerLevel = (int)((long)dict[ATTR_LEGEND_POINTS_PER_LEVEL]);
            _engineerPointsPerLevel = (int)((long)dict[ATTR_ENGINEER_POINTS_PER_LEVEL]);

            //Number of rejected contracts
            _maxDriverRejectedContracts = (int)(long)dict[ATTR_MAX_DRIVER_REJECTED_CONTRACTS];
        }

        /// <summary>
        /// Loads Resources/Configuration/PhotoConfiguration and sorts its part lists. Under both
        /// "drivers" and "engineers", each type key holds part abbreviations, and the abbreviation
        /// picks which dictionary receives that type's list. Every call starts from empty
        /// dictionaries. If the asset is missing, photoConfig is null and reading .text throws.
        /// </summary>
        private void InitPhoto()
        {
            _driverHairs = new Dictionary<string, List<string>>();
            _driverFaces = new Dictionary<string, List<string>>();
            _driverBeards = new Dictionary<string, List<string>>();
            _driverEyes = new Dictionary<string, List<string>>();
            _driverEyebrows = new Dictionary<string, List<string>>();

            _engineerHairs = new Dictionary<string, List<string>>();
            _engineerFaces = new Dictionary<string, List<string>>();
            _engineerBeards = new Dictionary<string, List<string>>();
            _engineerEyes = new Dictionary<string, List<string>>();
            _engineerEyebrows = new Dictionary<string, List<string>>();
            _engineerHeadset = new Dictionary<string, List<string>>();

            TextAsset photoConfig = Resources.Load<TextAsset>("Configuration/PhotoConfiguration");
            Dictionary<string, object> dict = Json.Deserialize(photoConfig.text) as Dictionary<string, object>;
            Dictionary<string, object> driverPhotoDict = dict[ATTR_PHOTO_DRIVERS] as Dictionary<string, object>;
            Dictionary<string, object> engineerPhotoDict = dict[ATTR_PHOTO_ENGINEERS] as Dictionary<string, object>;

            // Keys are copied with ToList before iterating. The outer type key becomes the key
            // inside every part dictionary, so one type's face, eyes, eyebrows, beard and hair
            // lists share that key.
            foreach (string domKey in driverPhotoDict.Keys.ToList())
            {
                Dictionary<string, object> driversDict = driverPhotoDict[domKey] as Dictionary<string, object>;
                foreach (string subDomKey in driversDict.Keys.ToList())
                {
                    // Fallback target: an abbreviation that no case matches, including the headset
                    // abbreviation for drivers, writes into this throwaway dictionary, so its list
                    // is dropped.
                    Dictionary<string, List<string>> targetDict = new Dictionary<string, List<string>>();
                    switch (subDomKey)
                    {
                        case PHOTO_FACE_ABBR:
                            targetDict = _driverFaces;
                            break;
                        case PHOTO_HAIRS_ABBR:
                            targetDict = _driverHairs;
                            break;
                        case PHOTO_BEARD_ABBR:
                            targetDict = _driverBeards;
                            break;
                        case PHOTO_EYES_ABBR:
                            targetDict = _driverEyes;
                            break;
                        case PHOTO_EYEBROWS_ABBR:
                            targetDict = _driverEyebrows;
                            break;
                    }
                    // Every element must be a string, or the cast throws. Setting the same type
                    // key in each part dictionary keeps the lists aligned by type, which the photo
                    // generators depend on.
                    targetDict[domKey] = ((List<object>)driversDict[subDomKey]).Select(s => (string)s).ToList();
                }
            }

            // The same sorting for engineers, with the headset abbreviation as a sixth part.
            foreach (string domKey in engineerPhotoDict.Keys.ToList())
            {
                Dictionary<string, object> enginnersDict = engineerPhotoDict[domKey] as Dictionary<string, object>;
                foreach (string subDomKey in enginnersDict.Keys.ToList())
                {
                    Dictionary<string, List<string>> targetDict = new Dictionary<string, List<string>>();
                    switch (subDomKey)
                    {
                        case PHOTO_FACE_ABBR:
                            targetDict = _engineerFaces;
                            break;
                        case PHOTO_HAIRS_ABBR:
                            targetDict = _engineerHairs;
                            break;
                        case PHOTO_BEARD_ABBR:
                            targetDict = _engineerBeards;
                            break;
                        case PHOTO_EYES_ABBR:
                            targetDict = _engineerEyes;
                            break;
                        case PHOTO_EYEBROWS_ABBR:
                            targetDict = _engineerEyebrows;
                            break;
                        case PHOTO_HEADSET_ABBR:
                            targetDict = _engineerHeadset;
                            break;
                    }
                    targetDict[domKey] = ((List<object>)enginnersDict[subDomKey]).Select(s => (string)s).ToList();
                }
            }
        }
        /// <summary>
        /// Value = (BaseValue + PayedSalary × CurrentSalary) / 2.5 × (1 + improved points / Attack
        /// points per level), truncated toward zero by the int cast. For example, BaseValue 1000,
        /// PayedSalary 0, Attack pointsPerLevel 10 and 5 improved points give 400 × 1.5 = 600. Only
        /// the Attack skill's per-level value is used as the divisor.
        /// </summary>
        public int GetFinancialValue(IDriver driver)
        {
            int result = 0;
            result = (int)((driver.BaseValue + driver.PayedSalary * driver.CurrentSalary) / 2.5f * (1f + 1f / driver.GetSkill(SkillType.Attack).PointsPerLevel * driver.GetTotalImprovedPoints()));
            return result;
        }

        /// <summary>
        /// Reads the reputation level of the current user's team, so UserState must already hold a
        /// current user with a team.
        /// </summary>
        public int GetOptimalSalary(IDriver driver)
        {
            int sponsorship = UserState.Instance.CurrentUser.Team.ReputationLevel;
            return GetOptimalSalary(driver, sponsorship);
        }

        /// <summary>
        /// The discount is 0.4 percent per reputation level. Reputation 25 on a salary of 1000
        /// gives (1 − 0.1) × 1000 = 900. Reputation 250 makes the factor zero, and higher
        /// reputation makes it negative. The int cast truncates the product.
        /// </summary>
        public int GetOptimalSalary(IDriver driver, int reputation)
        {
            int result = (int)((1 - reputation * 0.4f / 100) * driver.Salary);
            return result;
        }        

        /// <summary>
        /// Returns a constant 10 for every driver.
        /// </summary>
        public int GetContractEvaluationTime(IDriver driver)
        {
            return 10;
        }

        /// <summary>
        /// An offer at or above the driver's OptimalSalary is accepted: with 900, an offer of 900
        /// passes and 899 fails.
        /// </summary>
        public bool IsOfferAcceptable(IDriver driver, int offer)
        {
            return offer >= driver.OptimalSalary;
        }

        /// <summary>
        /// Always returns 8; the initial 0 is overwritten before use.
        /// </summary>
        public int GetNumTurnsWaitingForCountersign(IDriver driver)
        {
            int result = 0;
            result = 8;
            
            return result;
        }

        /// <summary>
        /// An engineer's value is the sum of its skill levels, so levels 3, 0 and 0 give 3; no
        /// salary term is involved.
        /// </summary>
        public int GetFinancialValue(IEngineer engineer)
        {
            int result = 0;
            foreach(TeamMemberSkill item in engineer.Skills)
            {
                result += item.SkillLevel;
            }
            return result;
        }

        /// <summary>
        /// Uses the same sum as GetFinancialValue(IEngineer), so the two always agree.
        /// </summary>
        public int GetOptimalSalary(IEngineer engineer)
        {
            int result = 0;
            foreach (TeamMemberSkill item in engineer.Skills)
            {
                result += item.SkillLevel;
            }
            return result;
        }

        /// <summary>
        /// Compares the offer with the engineer's Salary directly, with no reputation adjustment as
        /// there is for drivers.
        /// </summary>
        public bool IsOfferAcceptable(IEngineer engineer, int offer)
        {
            return offer >= engineer.Salary;
        }

        /// <summary>
        /// Creates a random driver. The country code is drawn first so the name and surname come
        /// from that country's lists. Salary and offer start at 0, the status at Contractable, and
        /// every counter at 0. With skillRange None, each skill draws its own band.
        /// </summary>
        public IDriver GenerateDriver(ExperienceType experience = ExperienceType.Rookie, SkillRange skillRange = SkillRange.None)
        {
            Dictionary<string, object> jdata = new Dictionary<string, object>();
            string cc = GenerateCountryCode();
            // Fixed reference id for drivers not built from a DriverDataItem; the overload below
            // uses item.Id instead.
            jdata.Add("idRef", "dr_t1_01");
            jdata.Add(ATTR_ID, GenerateDriverId());
            jdata.Add(ATTR_NAME, GenerateName(cc));
            jdata.Add(ATTR_SURNAME, GenerateSurname(cc));
            jdata.Add(ATTR_COUNTRY_CODE, cc);
            jdata.Add(ATTR_PHOTO, GenerateDriverPhoto());
            jdata.Add(ATTR_MORALE, GenerateDriverMorale());
            jdata.Add(ATTR_TALENT, GenerateDriverTalent());
            jdata.Add(ATTR_AGE, GenerateAge(experience));
            jdata.Add(ATTR_SALARY, 0);
            jdata.Add(ATTR_CONTRACT_OFFER, 0);
            jdata.Add(ATTR_CONTRACT_LENGTH, GenerateDriverContractLength(experience));
            jdata.Add(ATTR_SKILLS, GenerateDriverSkills(experience, skillRange));
            jdata.Add(ATTR_CAN_RETIRE, false);
            jdata.Add(ATTR_BOOKMARKED, false);
            jdata.Add(ATTR_CONTRACT_STATUS, ContractStatus.Contractable);
            jdata.Add(ATTR_REMAINIG_CONTRACT_EVALUATION_TIME, 0);
            jdata.Add(ATTR_REMAINIG_COUNTERSIGN_TIME, 0);
            jdata.Add(ATTR_CONTRACT_REJECTIONS, 0);
            
            
            // The record reaches Driver as a JSON string, produced by the same serializer that
            // InitData parses with.
            return new Driver(Json.Serialize(jdata));
        }
        /// <summary>
        /// Template variant: identity, looks, age and contract length are random as above, but the
        /// reference id, base salary and all four skills come from item.
        /// </summary>
        public IDriver GenerateDriver(DriverDataItem item, ExperienceType experience = ExperienceType.Rookie)
        {
            Dictionary<string, object> jdata = new Dictionary<string, object>();
            string cc = GenerateCountryCode();
            jdata.Add("idRef", item.Id);
            jdata.Add(ATTR_ID, GenerateDriverId());
            jdata.Add(ATTR_NAME, GenerateName(cc));
            jdata.Add(ATTR_SURNAME, GenerateSurname(cc));
            jdata.Add(ATTR_COUNTRY_CODE, cc);
            jdata.Add(ATTR_PHOTO, GenerateDriverPhoto());
            jdata.Add(ATTR_MORALE, GenerateDriverMorale());
            jdata.Add(ATTR_TALENT, GenerateDriverTalent());
            jdata.Add(ATTR_AGE, GenerateAge(experience));
            jdata.Add(ATTR_SALARY, item.SalaryBase);
            jdata.Add(ATTR_CONTRACT_OFFER, 0);
            jdata.Add(ATTR_CONTRACT_LENGTH, GenerateDriverContractLength(experience));
            jdata.Add(ATTR_SKILLS, GenerateDriverSkills(item));
            jdata.Add(ATTR_CAN_RETIRE, false);
            jdata.Add(ATTR_BOOKMARKED, false);
            jdata.Add(ATTR_CONTRACT_STATUS, ContractStatus.Contractable);
            jdata.Add(ATTR_REMAINIG_CONTRACT_EVALUATION_TIME, 0);
            jdata.Add(ATTR_REMAINIG_COUNTERSIGN_TIME, 0);
            jdata.Add(ATTR_CONTRACT_REJECTIONS, 0);
            return new Driver(Json.Serialize(jdata));
        }
        /// <summary>
        /// Engineers get no age, morale, talent, bookmark or retire fields. A Master gets three
        /// skills from band 3. Any other role needs mainSkill to be Power, Efficiency or Chassis,
        /// so calling with all defaults throws TeamMemberInvalidDataException from
        /// GenerateEngineerSkills.
        /// </summary>
        public IEngineer GenerateEngineer(EngineerRole role = EngineerRole.Lead, SkillRange skillRange = SkillRange.None, SkillType mainSkill = SkillType.None)
        {
            Dictionary<string, object> jdata = new Dictionary<string, object>();
            string cc = GenerateCountryCode();
            jdata.Add(ATTR_ID, GenerateEngineerId());
            jdata.Add(ATTR_NAME, GenerateName(cc));
            jdata.Add(ATTR_SURNAME, GenerateSurname(cc));
            jdata.Add(ATTR_COUNTRY_CODE, cc);
            jdata.Add(ATTR_PHOTO, GenerateEngineerPhoto());
            jdata.Add(ATTR_SALARY, 0);
            jdata.Add(ATTR_CONTRACT_OFFER, 0);
            jdata.Add(ATTR_CONTRACT_LENGTH, GenerateEngineerContractLength());
            jdata.Add(ATTR_CONTRACT_STATUS, ContractStatus.Contractable);
            jdata.Add(ATTR_REMAINIG_CONTRACT_EVALUATION_TIME, 0);
            jdata.Add(ATTR_REMAINIG_COUNTERSIGN_TIME, 0);
            jdata.Add(ATTR_CONTRACT_REJECTIONS, 0);

            if (role == EngineerRole.Master)
            {
                jdata.Add(ATTR_SKILLS, GenerateMasterEngineerSkills());
            }
            else
            {
                jdata.Add(ATTR_SKILLS, GenerateEngineerSkills(skillRange, mainSkill));
            }

            return new Engineer(Json.Serialize(jdata));
        }

        /// <summary>
        /// The prefix separates driver ids from engineer ids, and a new GUID per call keeps the ids
        /// distinct.
        /// </summary>
        public string GenerateDriverId()
        {
            return "d_" + System.Guid.NewGuid().ToString();
        }

        public string GenerateEngineerId()
        {
            return "e_" + System.Guid.NewGuid().ToString();
        }

        //----------------------------------------------//
        public string GenerateName(string cc)
        {
            // Loads Resources/Names/tab_nomi_ plus the upper-cased code, but caches under the code
            // as given, so "fr" and "FR" get separate cache entries that read the same asset. A
            // missing asset throws on .text, and the asset's "data" array must be non-empty and
            // hold strings.
            List<object> names;
            if (!_namesNational.ContainsKey(cc))
            {
                string sDataTxt = Resources.Load<TextAsset>("Names/tab_nomi_" + cc.ToUpperInvariant()).text;
                System.Collections.Generic.Dictionary<string, object> o2 = (System.Collections.Generic.Dictionary<string, object>)Json.Deserialize(sDataTxt);
                names = (List<object>)o2["data"];
                _namesNational.Add(cc, names);
            }
            else
            {
                names = _namesNational[cc];
            }
            // Random.Range with ints excludes its maximum, so passing Count keeps the index within
            // 0 to Count − 1.
            return (string)names[Random.Range(0, names.Count)];
        }
        /// <summary>
        /// Same lazy per-country loading as GenerateName, from Resources/Surnames/tab_cognomi_ plus
        /// the upper-cased code, with its own cache.
        /// </summary>
        public string GenerateSurname(string cc)
        {
            List<object> surnames;
            if (!_surnamesNational.ContainsKey(cc))
            {
                string sDataTxt = Resources.Load<TextAsset>("Surnames/tab_cognomi_" + cc.ToUpperInvariant()).text;
                System.Collections.Generic.Dictionary<string, object> o2 = (System.Collections.Generic.Dictionary<string, object>)Json.Deserialize(sDataTxt);
                surnames = (List<object>)o2["data"];
                _surnamesNational.Add(cc, surnames);
            }
            else
            {
                surnames = _surnamesNational[cc];
            }
            return (string)surnames[Random.Range(0,surnames.Count)];
        }

        /// <summary>
        /// Needs InitData to have set CountryCodes, and picks one code uniformly.
        /// </summary>
        public string GenerateCountryCode()
        {
            return CountryCodes[Random.Range(0, CountryCodes.Length)];
        }

        /// <summary>
        /// Pro and Legend use their own bounds; Rookie and any other value fall to the default. For
        /// example, RookieAgeRange [18, 22] calls Random.Range(18, 23) and returns 18 to 22.
        /// </summary>
        public int GenerateAge(ExperienceType experience)
        {
            int rv;
            switch (experience)
            {
                case ExperienceType.Pro:
                    rv = Random.Range(ProAgeRange[0], (ProAgeRange[1] + 1));
                    break;
                case ExperienceType.Legend:
                    rv = Random.Range(LegendAgeRange[0], (LegendAgeRange[1] + 1));
                    break;
                default:
                    rv = Random.Range(RookieAgeRange[0], (RookieAgeRange[1] + 1));
                    break;
            }
            return rv;
        }

        /// <summary>
        /// Draws from the normal morale band only, so [40, 60] yields 40 to 60 inclusive.
        /// </summary>
        public int GenerateDriverMorale()
        {
            return Random.Range(MoraleNormalRange[0], (MoraleNormalRange[1] + 1));
        }

        /// <summary>
        /// Inclusive like the other ranges: [1, 5] calls Random.Range(1, 6).
        /// </summary>
        public int GenerateDriverTalent()
        {
            return Random.Range(TalentRange[0], (TalentRange[1] + 1));
        }

        /// <summary>
        /// Returns "face|eyes|eyebrows|beard|hair" for one type. This part order is the paint order
        /// GetSprite uses, with the face at the bottom and the hair on top. A type passed in must
        /// exist in all five dictionaries with non-empty lists.
        /// </summary>
        public string GenerateDriverPhoto(string type = "")
        {
            string rs = string.Empty;
            // With no type given, types are redrawn until one has faces, so if no type has any
            // face the loop never ends. The other four parts are not checked, so the chosen type
            // still needs entries in each of them.
            if (type == string.Empty)
            {
                List<string> keys = DriverFaces.Keys.ToList();
                do
                {
                    type = keys[Random.Range(0, keys.Count)];
                }
                while (DriverFaces[type].Count == 0);
            }
            rs += DriverFaces[type][Random.Range(0, DriverFaces[type].Count)] + "|";
            rs += DriverEyes[type][Random.Range(0, DriverEyes[type].Count)] + "|";
            rs += DriverEyebrows[type][Random.Range(0, DriverEyebrows[type].Count)] + "|";
            rs += DriverBeards[type][Random.Range(0, DriverBeards[type].Count)] + "|";
            rs += DriverHairs[type][Random.Range(0, DriverHairs[type].Count)];

            return rs;
        }

        /// <summary>
        /// Same scheme as the driver photo plus a sixth part, the headset, which is painted last.
        /// </summary>
        public string GenerateEngineerPhoto(string type = "")
        {
            string rs = string.Empty;
            if (type == string.Empty)
            {
                List<string> keys = EngineerFaces.Keys.ToList();
                do
                {
                    type = keys[Random.Range(0, keys.Count)];
                }
                while (EngineerFaces[type].Count == 0);
            }
            rs += EngineerFaces[type][Random.Range(0, EngineerFaces[type].Count)] + "|";
            rs += EngineerEyes[type][Random.Range(0, EngineerEyes[type].Count)] + "|";
            rs += EngineerEyebrows[type][Random.Range(0, EngineerEyebrows[type].Count)] + "|";
            rs += EngineerBeards[type][Random.Range(0, EngineerBeards[type].Count)] + "|";
            rs += EngineerHairs[type][Random.Range(0, EngineerHairs[type].Count)] + "|";
            rs += EngineerHeadset[type][Random.Range(0, EngineerHeadset[type].Count)];

            return rs;
        }

        /// <summary>
        /// The initial 1 is always replaced. Rookie and any other tier use the rookie bounds.
        /// </summary>
        public int GenerateDriverContractLength(ExperienceType experience)
        {
            int rv = 1;
            switch (experience)
            {
                case ExperienceType.Pro:
                    rv = Random.Range(ProContractLengthRange[0], (ProContractLengthRange[1] + 1));
                    break;
                case ExperienceType.Legend:
                    rv = Random.Range(LegendContractLengthRange[0], (LegendContractLengthRange[1] + 1));
                    break;
                default:
                    rv = Random.Range(RookieContractLengthRange[0], (RookieContractLengthRange[1] + 1));
                    break;
            }
            return rv;
        }

        /// <summary>
        /// Engineers always get contract length 1, whatever the configured ranges are.
        /// </summary>
        public int GenerateEngineerContractLength()
        {
            return 1;
        }

        /// <summary>
        /// Produces one serialized skill per entry of _driverSkillTypes: Attack, Defense, Stamina,
        /// Technique, in that order. When skillRange is None, the band is chosen inside
        /// GenerateDriverSkill, so each skill can land in a different band.
        /// </summary>
        public string[] GenerateDriverSkills(ExperienceType experience, SkillRange skillRange)
        {
            string[] rs = new string[_driverSkillTypes.Length];
            for (int i = 0; i < rs.Length; i++)
            {
                rs[i] = GenerateDriverSkill(_driverSkillTypes[i], experience, skillRange).SerializedData;
            }
            return rs;
        }

        /// <summary>
        /// The order here is Technique, Stamina, Attack, Defense, taken from item's skill objects.
        /// The array length still comes from _driverSkillTypes, which holds four entries.
        /// </summary>
        public string[] GenerateDriverSkills(DriverDataItem item)
        {
            string[] rs = new string[_driverSkillTypes.Length];
            rs[0] = item.TechniqueSkill.SerializedData;
            rs[1] = item.StaminaSkill.SerializedData; 
            rs[2] = item.AttackSkill.SerializedData;
            rs[3] = item.DefenseSkill.SerializedData;
            return rs;
        }

        /// <summary>
        /// Builds one unspent skill. The tier picks pointsPerLevel and the set of bands, the band
        /// picks totalPoints, and the other constructor arguments are zero. For example, Pro with
        /// ProSkillRange2 [20, 30] draws 20 to 30.
        /// </summary>
        private TeamMemberSkill GenerateDriverSkill(SkillType skillType, ExperienceType experience, SkillRange skillRange)
        {
            int totalPoints = 0;
            int pointsPerLevel = 1; //default 
            if (skillRange == SkillRange.None)
            {
                // Random.Range(0, 3) returns 0, 1 or 2, giving each band a one-in-three chance.
                int rnd = Random.Range(0, 3);
                if (rnd == 0)
                {
                    skillRange = SkillRange.Range1;
                }
                else if (rnd == 1)
                {
                    skillRange = SkillRange.Range2;
                }
                else
                {
                    skillRange = SkillRange.Range3;
                }
            }
            switch (experience)
            {
                case ExperienceType.Pro:
                    pointsPerLevel = ProPointsPerLevel;
                    switch (skillRange)
                    {
                        case SkillRange.Range2:
                            totalPoints = Random.Range(ProSkillRange2[0],(ProSkillRange2[1] + 1));
                            break;
                        case SkillRange.Range3:
                            totalPoints = Random.Range(ProSkillRange3[0], (ProSkillRange3[1] + 1));
                            break;
                        // Range1 falls here together with any value that is not Range2 or Range3.
                        default:
                            totalPoints = Random.Range(ProSkillRange1[0], (ProSkillRange1[1] + 1));
                            break;
                    }
                    break;
                case ExperienceType.Legend:
                    pointsPerLevel = LegendPointsPerLevel;
                    switch (skillRange)
                    {
                        case SkillRange.Range2:
                            totalPoints = Random.Range(LegendSkillRange2[0], (LegendSkillRange2[1] + 1));
                            break;
                        case SkillRange.Range3:
                            totalPoints = Random.Range(LegendSkillRange3[0], (LegendSkillRange3[1] + 1));
                            break;
                        default:
                            totalPoints = Random.Range(LegendSkillRange1[0], (LegendSkillRange1[1] + 1));
                            break;
                    }
                    break;
                // Rookie and any tier other than Pro or Legend use the rookie points per level and
                // the rookie bands.
                default:
                    pointsPerLevel = RookiePointsPerLevel;
                    switch (skillRange)
                    {
                        case SkillRange.Range2:
                            totalPoints = Random.Range(RookieSkillRange2[0], (RookieSkillRange2[1] + 1));
                            break;
                        case SkillRange.Range3:
                            totalPoints = Random.Range(RookieSkillRange3[0], (RookieSkillRange3[1] + 1));
                            break;
                        default:
                            totalPoints = Random.Range(RookieSkillRange1[0], (RookieSkillRange1[1] + 1));
                            break;
                    }
                    break;
            }
            return new TeamMemberSkill(skillType, pointsPerLevel, 0, totalPoints, 0 ,0, 0);
        }

        /// <summary>
        /// Checks mainSkill first, so None or a driver skill throws before anything random is
        /// drawn. The band is resolved once and shared by all three skills. Only the main skill
        /// draws points from it; the other two get zero total points but the same pointsPerLevel.
        /// </summary>
        public string[] GenerateEngineerSkills(SkillRange skillRange, SkillType mainSkill)
        {
            if (!_engineerSkillTypes.Contains(mainSkill))
            {
                throw new TeamMemberInvalidDataException("No skill with value " + mainSkill + " is available for engineers.");
            }

            if (skillRange == SkillRange.None)
            {
                int rnd = Random.Range(0, 3);
                if (rnd == 0)
                {
                    skillRange = SkillRange.Range1;
                }
                else if (rnd == 1)
                {
                    skillRange = SkillRange.Range2;
                }
                else
                {
                    skillRange = SkillRange.Range3;
                }
            }
            string[] rs = new string[_engineerSkillTypes.Length];
            for (int i = 0; i < rs.Length; i++)
            {
                if (_engineerSkillTypes[i] == mainSkill)
                {
                    rs[i] = GenerateEngineerSkill(_engineerSkillTypes[i], skillRange).SerializedData;
                }
                else
                {
                    rs[i] = GenerateEngineerSkill(_engineerSkillTypes[i], skillRange, false).SerializedData;
                }
            }
            return rs;
        }

        /// <summary>
        /// A master engineer gets points in all three skills, each drawn from band 3.
        /// </summary>
        public string[] GenerateMasterEngineerSkills()
        {
            string[] rs = new string[_engineerSkillTypes.Length];
            for (int i = 0; i < rs.Length; i++)
            {
                rs[i] = GenerateEngineerSkill(_engineerSkillTypes[i], SkillRange.Range3).SerializedData;
            }
            return rs;
        }

        /// <summary>
        /// With evalPoints false the skill keeps totalPoints 0. Range1 and None fall to band 1.
        /// </summary>
        private TeamMemberSkill GenerateEngineerSkill(SkillType skillType, SkillRange skillRange, bool evalPoints = true)
        {
            int totalPoints = 0;
            int pointsPerLevel = EngineerPointsPerLevel;
            if (evalPoints)
            {
                switch (skillRange)
                {
                    case SkillRange.Range2:
                        totalPoints = Random.Range(EngineerSkillRange2[0], (EngineerSkillRange2[1] + 1));
                        break;
                    case SkillRange.Range3:
                        totalPoints = Random.Range(EngineerSkillRange3[0], (EngineerSkillRange3[1] + 1));
                        break;
                    default:
                        totalPoints = Random.Range(EngineerSkillRange1[0], (EngineerSkillRange1[1] + 1));
                        break;
                }
            }
            return new TeamMemberSkill(skillType, pointsPerLevel, 0, totalPoints, 0, 0, 0);
        }

        #region PROPERTIES

        /// <summary>
        /// The configuration properties return the stored arrays and dictionaries themselves, not
        /// copies, so a caller that edits them changes what the generators draw from.
        /// </summary>
        public string[] Names
        {
            get
            {
                return _names;
            }
        }
        public string[] Surnames
        {
            get
            {
                return _surnames;
            }
        }
        public string[] CountryCodes
        {
            get
            {
                return _countryCodes;
            }
        }
        public Dictionary<string, List<string>> EngineerFaces
        {
            get
            {
                return _engineerFaces;
            }
        }
        public Dictionary<string, List<string>> EngineerHairs
        {
            get
            {
                return _engineerHairs;
            }
        }
        public Dictionary<string, List<string>> EngineerBeards
        {
            get
            {
                return _engineerBeards;
            }
        }
        public Dictionary<string, List<string>> EngineerEyes
        {
            get
            {
                return _engineerEyes;
            }
        }
        public Dictionary<string, List<string>> EngineerEyebrows
        {
            get
            {
                return _engineerEyebrows;
            }
        }
        public Dictionary<string, List<string>> EngineerHeadset
        {
            get
            {
                return _engineerHeadset;
            }
        }
        public Dictionary<string, List<string>> DriverFaces
        {
            get
            {
                return _driverFaces;
            }
        }
        public Dictionary<string, List<string>> DriverHairs
        {
            get
            {
                return _driverHairs;
            }
        }
        public Dictionary<string, List<string>> DriverBeards
        {
            get
            {
                return _driverBeards;
            }
        }
        public Dictionary<string, List<string>> DriverEyes
        {
            get
            {
                return _driverEyes;
            }
        }
        public Dictionary<string, List<string>> DriverEyebrows
        {
            get
            {
                return _driverEyebrows;
            }
        }


        /// <summary>
        /// Trims the whole photo string first; GetSpriteAsync trims in the same way, so both use
        /// the same cache key.
        /// </summary>
        public UnityEngine.Sprite GetSprite(IPhotoable photable)
        {
            return GetSprite(photable.Photo.Trim());
        }
        /// <summary>
        /// Returns the composite cached under the full photo string, or builds it. Each '|' part is
        /// looked up as "Sprites/Drivers/" plus the part, engineer parts included, and blended over
        /// the earlier parts in order. Missing parts are logged and skipped.
        /// </summary>
        public UnityEngine.Sprite GetSprite (string photoString)
        {
            UnityEngine.Sprite r = IxvoZo.SpritesCache.Instance.GetItemWithKey(photoString);
            
            if (r == null)
            {
                string[] components = photoString.Split('|');
                UnityEngine.Texture2D textureLayers = null;
                foreach (string comp in components)
                {
                    UnityEngine.Sprite spriteLayer = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Drivers/{0}", comp.Trim()));
                    if (spriteLayer != null)
                    {
                        if (textureLayers == null)
                        {
                            // The first layer is copied with Instantiate, so blending never writes
                            // into the cached part texture; later layers are blended into this
                            // copy.
                            textureLayers = UnityEngine.Object.Instantiate(spriteLayer.texture);
                        }
                        else
                        {
                            textureLayers = AddOverlayTexture(textureLayers, spriteLayer.texture);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Sprite " + comp.Trim() + " not exists!");
                    }
                    
                }
                if (textureLayers != null)
                {
                    // The sprite spans the whole texture, with its pivot at the centre.
                    r = UnityEngine.Sprite.Create(textureLayers, new UnityEngine.Rect(0, 0, textureLayers.width, textureLayers.height), new UnityEngine.Vector2(0.5f, 0.5f));
                }
                // The result is stored under the full photo string, which the lookup at the top of
                // this method checks on the next call.
                IxvoZo.SpritesCache.Instance.AddItemWithKey(r, photoString);
            }
            return r;
        }
        
        /// <summary>
        /// Blends overlay onto texture in place and returns the same texture. Each pixel becomes
        /// Lerp(background, overlay, overlay alpha), alpha channel included: alpha 1 replaces the
        /// pixel, 0 leaves it, and 0.5 averages the two. Texture pixel (x, y) reads overlay pixel
        /// (x − offsetX, y − offsetY). Both textures must be readable for GetPixel and SetPixel.
        /// </summary>
        public UnityEngine.Texture2D AddOverlayTexture(UnityEngine.Texture2D texture, UnityEngine.Texture2D overlay, int offsetX = 0, int offsetY = 0)
        {
            int startX = offsetX;
            int startY = offsetY;

            for (int x = startX; x < texture.width; x++)
            {
                for (int y = startY; y < texture.height; y++)
                {
                    // A row past the overlay's height ends the inner loop for that column; a
                    // column past its width ends the inner loop at once, so that column is
                    // skipped.
                    if (overlay.width < x || overlay.height < y)
                        break;

                    Color bgColor = texture.GetPixel(x, y);
                    Color wmColor = overlay.GetPixel(x - startX, y - startY);

                    Color final_color = Color.Lerp(bgColor, wmColor, wmColor.a / 1.0f);

                    texture.SetPixel(x, y, final_color);
                }
            }

            // Apply uploads all SetPixel changes at once; until then the sprite would show the
            // earlier pixels.
            texture.Apply();
            return texture;
        }
        
        /// <summary>
        /// On a cache hit the callback runs synchronously before this method returns. On a miss it
        /// runs later from the coroutine, possibly several frames on, and receives null if no part
        /// was found.
        /// </summary>
        public void GetSpriteAsync(IPhotoable photable, System.Action<UnityEngine.Sprite> onComplete)
        {
            string key = photable.Photo.Trim();
            UnityEngine.Sprite r = IxvoZo.SpritesCache.Instance.GetItemWithKey(key);
            if (r == null)
            {
                StartCoroutine(_GenSpriteAsync(key, onComplete));
            }
            else
            {
                if (onComplete != null)
                    onComplete(r);
            }
        }
        /// <summary>
        /// Coroutine version of GetSprite. It blends into a Color buffer, writes the buffer back
        /// once with SetPixels, and yields until the end of the frame after each layer it finds.
        /// Parts are looked up by bare id first, then under "Sprites/Drivers/", and the second
        /// result is also cached under the bare id.
        /// </summary>
        public IEnumerator _GenSpriteAsync(string photos, System.Action<UnityEngine.Sprite> onComplete)
        {
            // The cache is checked again because another request for the same string may have
            // finished since GetSpriteAsync looked.
            UnityEngine.Sprite r = IxvoZo.SpritesCache.Instance.GetItemWithKey(photos);
            if (r != null)
            {
                if (onComplete != null)
                    onComplete(r);
                yield break;
            }

            string[] components = photos.Split('|');
            UnityEngine.Texture2D textureLayers = null;
            UnityEngine.Color[] buffer = new UnityEngine.Color[1];
            foreach (string comp in components)
            {
                UnityEngine.Sprite spriteLayer = IxvoZo.SpritesCache.Instance.GetItemWithKey(comp.Trim());
                if (spriteLayer == null)
                {
                    spriteLayer = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Drivers/{0}", comp.Trim()));
                    IxvoZo.SpritesCache.Instance.AddItemWithKey(spriteLayer, comp.Trim());
                }
                if (spriteLayer != null)
                {
                    if (textureLayers == null)
                    {
                        textureLayers = UnityEngine.Object.Instantiate(spriteLayer.texture);
                        buffer = new UnityEngine.Color[spriteLayer.texture.width * spriteLayer.texture.height];
                        // GetPixels returns rows from bottom to top, so pixel (x, y) sits at index
                        // y × width + x, the index used in the blending below.
                        buffer = textureLayers.GetPixels();
                    }
                    else
                    {
                        int startX = 0;
                        int startY = 0;
                        for (int x = startX; x < textureLayers.width; x++)
                        {
                            for (int y = startY; y < textureLayers.height; y++)
                            {
                                if (spriteLayer.texture.width < x || spriteLayer.texture.height < y)
                                    break;

                                UnityEngine.Color bgColor = buffer[y * textureLayers.width + x];
                                UnityEngine.Color wmColor = spriteLayer.texture.GetPixel(x - startX, y - startY);

                                // Same alpha blend as AddOverlayTexture, but the background comes
                                // from the buffer, so each earlier layer's result carries forward.
                                UnityEngine.Color final_color = UnityEngine.Color.Lerp(bgColor, wmColor, wmColor.a / 1.0f);
                                buffer[y * textureLayers.width + x] = final_color;
                            }
                        }
                    }
                    // One frame per found layer, so a five-part driver photo takes at least five
                    // frames to finish.
                    yield return new UnityEngine.WaitForEndOfFrame();
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Sprite " + comp.Trim() + " not exists!");
                }

                
            }
            // Only a successful build is cached; when no layer was found, the callback gets null.
            if (textureLayers != null)
            {
                textureLayers.SetPixels(buffer);
                textureLayers.Apply();
                r = UnityEngine.Sprite.Create(textureLayers, new UnityEngine.Rect(0, 0, textureLayers.width, textureLayers.height), new UnityEngine.Vector2(0.5f, 0.5f));
                IxvoZo.SpritesCache.Instance.AddItemWithKey(r, photos);
            }
            if (onComplete != null)
                onComplete(r);
        }
        /// <summary>
        /// Warms SpritesCache with each part of a photo under its "Sprites/Drivers/" key, one frame
        /// per part, so later composition finds the parts in the cache. A null photos argument just
        /// yields once.
        /// </summary>
        public IEnumerator LoadSpritesToCacheAsync(IPhotoable photos, System.Action<UnityEngine.Sprite> onComplete = null)
        {
            if (photos != null)
            {
                string[] components = photos.Photo.Split('|');
                foreach (string comp in components)
                {
                    UnityEngine.Sprite spriteLayer = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Drivers/{0}", comp.Trim()));
                    if (spriteLayer == null)
                    {
                        spriteLayer = IxvoZo.SpritesCache.Instance.GetItemWithKey(string.Format("Sprites/Drivers/{0}", comp.Trim()));
                        IxvoZo.SpritesCache.Instance.AddItemWithKey(spriteLayer, string.Format("Sprites/Drivers/{0}", comp.Trim()));
                    }
                    yield return new UnityEngine.WaitForEndOfFrame();
                }
            }
            yield return null;
        }
        /// <summary>
        /// Age bounds per tier, read at index 0 and 1 by GenerateAge.
        /// </summary>
        public int[] RookieAgeRange
        {
            get
            {
                return _rookieAgeRange;
            }
        }
        public int[] ProAgeRange
        {
            get
            {
                return _proAgeRange;
            }
        }
        public int[] LegendAgeRange
        {
            get
            {
                return _legendAgeRange;
            }
        }
        public int[] RetireAgeRange
        {
            get
            {
                return _retireAgeRange;
            }
        }
        public int[] RookieSkillRange1
        {
            get
            {
                return _rookieSkillRange1;
            }
        }
        public int[] RookieSkillRange2
        {
            get
            {
                return _rookieSkillRange2;
            }
        }
        public int[] RookieSkillRange3
        {
            get
            {
                return _rookieSkillRange3;
            }
        }
        public int[] ProSkillRange1
        {
            get
            {
                return _proSkillRange1;
            }
        }
        public int[] ProSkillRange2
        {
            get
            {
                return _proSkillRange2;
            }
        }
        public int[] ProSkillRange3
        {
            get
            {
                return _proSkillRange3;
            }
        }
        public int[] LegendSkillRange1
        {
            get
            {
                return _legendSkillRange1;
            }
        }
        public int[] LegendSkillRange2
        {
            get
            {
                return _legendSkillRange2;
            }
        }
        public int[] LegendSkillRange3
        {
            get
            {
                return _legendSkillRange3;
            }
        }
        public int[] EngineerSkillRange1
        {
            get
            {
                return _engineerSkillRange1;
            }
        }
        public int[] EngineerSkillRange2
        {
            get
            {
                return _engineerSkillRange2;
            }
        }
        public int[] EngineerSkillRange3
        {
            get
            {
                return _engineerSkillRange3;
            }
        }
        public int[] MoraleLowRange
        {
            get
            {
                return _moraleLowRange;
            }
        }
        public int[] MoraleNormalRange
        {
            get
            {
                return _moraleNormalRange;
            }
        }
        public int[] MoraleHighRange
        {
            get
            {
                return _moraleHighRange;
            }
        }
        public int[] TalentRange
        {
            get
            {
                return _talentRange;
            }
        }
        public int[] RookieContractLengthRange
        {
            get
            {
                return _rookieContractLengthRange;
            }
        }
        public int[] ProContractLengthRange
        {
            get
            {
                return _proContractLengthRange;
            }
        }
        public int[] LegendContractLengthRange
        {
            get
            {
                return _legendContractLengthRange;
            }
        }
        public int RookiePointsPerLevel
        {
            get
            {
                return _rookiePointsPerLevel;
            }
        }
        public int ProPointsPerLevel
        {
            get
            {
                return _proPointsPerLevel;
            }
        }
        public int LegendPointsPerLevel
        {
            get
            {
                return _legendPointsPerLevel;
            }
        }
        public int EngineerPointsPerLevel
        {
            get
            {
                return _engineerPointsPerLevel;
            }
        }
        /// <summary>
        /// Rejection limit from the tuning JSON; generated members start with 0 rejections.
        /// </summary>
        public int MaxDriverRejectedContracts
        {
            get
            {
                return _maxDriverRejectedContracts;
            }
        }
        /// <summary>
        /// Returns the configured training points for every driver and skill type; neither argument
        /// changes the result.
        /// </summary>
        public int GetPointsForRacing(IDriver driver, SkillType type)
        {
            int res = AppConfiguration.instance.pointOfSkillTraining * 1;
            return res;
        }

        /// <summary>
        /// Returns the same value as GetPointsForRacing.
        /// </summary>
        public int GetPointsAtSeasonsEnd(IDriver driver, SkillType type)
        {
            int res = AppConfiguration.instance.pointOfSkillTraining * 1;
            return res;
        }

        #endregion
    }
}
