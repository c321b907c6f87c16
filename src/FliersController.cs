/*
 * Plays the reward animation for coins, gems and rubies. StartSpawning turns each amount into
 * icons through DetermineGenerationRules and Ranges, and subtracts the full amounts from User at
 * once. SpawnFlyingItems then takes pooled Fliers, gives each an icon and a value, and starts
 * HoverAndMove for it. Each icon hovers, then flies to its currency's header counter. Only on
 * arrival does it add its value back to User and pulse that counter, so the header climbs icon by
 * icon. The pool and Ranges come from components on the same object, fetched in OnEnable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FliersController : MonoBehaviour
{
    public static FliersController instance;

    [Header("Destinations")] public int spawnRadius;

    [Tooltip(
        "Hovering destination is calculated by multiplying the spawnRadius variable by this variable.")]
    public float hoverRadiusMultiplier;

    public GameObject coinsText;
    public GameObject gemsText;
    public GameObject rubiesText;
    public RectTransform canvasRect;
    /// <summary>
    /// Screen offset picked by FineTuneOffSet from the camera aspect and added to every flight
    /// destination.
    /// </summary>
    private Vector3 offSet;

    [Header("Animation curves")] public AnimationCurve hoverCurve;
    public AnimationCurve shootCurve;

    [Header("Icons")] public Sprite gemIcon;
    public Sprite coinIcon;
    public Sprite rubyIcon;

    [HideInInspector] public Ranges ranges;
    [HideInInspector] public ObjectPooler pool;

    private Animator coinsAnimator;
    private Animator gemsAnimator;
    private Animator rubiesAnimator;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        pool = GetComponent<ObjectPooler>();
        // OnEnable runs before Start, so the pool and ranges are ready before any spawning; Init
        // rebuilds the pool on each enable.
        pool.Init();
        ranges = GetComponent<Ranges>();
    }

    private void Start()
    {
        FineTuneOffSet();
        // These header animators are used by HoverAndMove when an icon lands.
        coinsAnimator = UserHeaderInfo.instance.coins.GetComponent<Animator>();
        gemsAnimator = UserHeaderInfo.instance.gems.GetComponent<Animator>();
        rubiesAnimator = UserHeaderInfo.instance.runes.GetComponent<Animator>();
    }

    public void StartSpawning(int coins, int gems, int rubies)
    {
        if (gameObject == null)
            return;
        GenerationRules coinResult = DetermineGenerationRules(coins, FlyerType.Coins);
        GenerationRules gemsResult = DetermineGenerationRules(gems, FlyerType.Gems);
        GenerationRules rubiesResult = DetermineGenerationRules(rubies, FlyerType.Rubies);

        // The amounts are removed up front because each landing icon adds its value back. The icon
        // values sum to the amount, so the totals return to their earlier values as the icons
        // land.
        User.instance.coins -= coins;
        User.instance.gems -= gems;
        User.instance.runes -= rubies;

        if (UserHeaderInfo.instance != null)
            UserHeaderInfo.instance.UpdateCoins();

        StartCoroutine(SpawnFlyingItems(coinResult, gemsResult, rubiesResult));
    }

    public IEnumerator SpawnFlyingItems(GenerationRules coins, GenerationRules gems, GenerationRules rubies)
    {
        int totalCoins = coins.normalAmount + coins.extraAmount;
        int totalGems = gems.normalAmount + gems.extraAmount;
        int totalRubies = rubies.normalAmount + rubies.extraAmount;
        int maxSpawns = totalCoins + totalGems + totalRubies;
        int coinsSpawned = 0;
        int gemsSpawned = 0;
        int rubiesSpawned = 0;

        // Only the gem and ruby branches assign type, and coins are handed out first, so coin
        // icons rely on this starting value.
        FlyerType type = FlyerType.Coins;

        while (coinsSpawned + gemsSpawned + rubiesSpawned < maxSpawns)
        {
            GameObject flyingPrefabRoot = pool.GetPooledObject();

            // An exhausted pool ends spawning early.
            if (flyingPrefabRoot == null)
                break;

            var flyingPrefab = flyingPrefabRoot.GetComponent<Flier>();

            if (flyingPrefab != null)
            {
                // Activating the object marks it as taken, because GetPooledObject hands out only
                // inactive objects; HoverAndMove deactivates it at the end.
                flyingPrefab.gameObject.SetActive(true);
                var spriteRenderer = flyingPrefab.GetComponent<SpriteRenderer>();

                // For example, with normalAmount 3 at 33 and one extra worth 1, coins 1 to 3 carry
                // 33 and the fourth carries 1.
                if (coinsSpawned < totalCoins)
                {
                    spriteRenderer.sprite = coinIcon;
                    //Normal spawns
                    if (coinsSpawned < coins.normalAmount)
                        flyingPrefab.value = coins.normalValue;
                    //Extra spawns
                    else
                        flyingPrefab.value = coins.extraValue;

                    coinsSpawned = coinsSpawned + 1;
                }
                else if (gemsSpawned < totalGems)
                {
                    type = FlyerType.Gems;
                    spriteRenderer.sprite = gemIcon;

                    //Normal spawns
                    if (gemsSpawned < gems.normalAmount)
                        flyingPrefab.value = gems.normalValue;
                    //Extra spawns
                    else
                        flyingPrefab.value = gems.extraValue;

                    gemsSpawned = gemsSpawned + 1;
                }
                else
                {
                    type = FlyerType.Rubies;
                    spriteRenderer.sprite = rubyIcon;

                    //Normal spawns
                    if (rubiesSpawned < rubies.normalAmount)
                        flyingPrefab.value = rubies.normalValue;
                    //Extra spawns
                    else
                        flyingPrefab.value = rubies.extraValue;

                    rubiesSpawned = rubiesSpawned + 1;
                }

                // The loop never yields, so every icon starts its flight in the same frame.
                StartCoroutine(HoverAndMove(flyingPrefab, type));
            }
        }

        yield return null;
    }

    public IEnumerator HoverAndMove(Flier flyingPrefab, FlyerType type)
    {
        // The global Random is reseeded per icon from the current millisecond plus a random
        // offset.
        Random.InitState(System.DateTime.Now.Millisecond + UnityEngine.Random.Range(-1000, 1000));
        Vector3 spawnPos = Random.insideUnitCircle * spawnRadius;
        // The hover target lies on the same ray as the spawn point, scaled out. With multiplier
        // 1.5, a spawn at (30, 40) hovers to (45, 60).
        Vector3 circlePos = spawnPos * hoverRadiusMultiplier;
        float hoverTime = Random.Range(0.5f, 1f);
        flyingPrefab.endScale = new Vector3(60, 60, 60);
        flyingPrefab.posCurve = hoverCurve;
        flyingPrefab.effectTime = hoverTime;
        flyingPrefab.startPos = spawnPos;
        flyingPrefab.endPos = circlePos;
        flyingPrefab.StartMoving();

        // The extra 0.1 seconds lets the hover Move finish before the next StartMoving launches a
        // second Move on the same Flier.
        yield return new WaitForSeconds(hoverTime + .1f);

        GameObject worldObject;

        if (type == FlyerType.Coins)
            worldObject = coinsText;
        else if (type == FlyerType.Gems)
            worldObject = gemsText;
        else
            worldObject = rubiesText;

        // Converts the header text's world position to coordinates relative to the canvas centre.
        // Viewport 0 to 1 times the canvas size, minus half the size: on a 1080 by 1920 canvas,
        // viewport (0.9, 0.95) gives (972, 1824) minus (540, 960), which is (432, 864).
        var uiOffset = new Vector2(canvasRect.sizeDelta.x / 2, canvasRect.sizeDelta.y / 2);
        var viewportPosition = Camera.main.WorldToViewportPoint(worldObject.transform.position);
        var proportionalPosition =
            new Vector2(viewportPosition.x * canvasRect.sizeDelta.x, viewportPosition.y * canvasRect.sizeDelta.y);
        var destination = proportionalPosition - uiOffset;

        destination += (Vector2)offSet;
        flyingPrefab.endScale = new Vector3(20, 20, 20);
        flyingPrefab.posCurve = shootCurve;
        flyingPrefab.effectTime = 0.75f;
        // The shoot leg starts where the hover leg ended.
        flyingPrefab.startPos = flyingPrefab.endPos;
        flyingPrefab.endPos = destination;
        flyingPrefab.StartMoving();

        // Matches the 0.75 second effectTime, so the value is credited when the icon arrives.
        yield return new WaitForSeconds(0.75f);

        // A random start of up to a third into the Enlarge clip keeps icons that arrive together
        // from pulsing in lockstep.
        var randomTimeAnim = UnityEngine.Random.value / 3;

        if (type == FlyerType.Coins)
        {
            User.instance.coins = User.instance.coins + flyingPrefab.value;
            coinsAnimator.Play("Enlarge", -1, randomTimeAnim);
        }
        else if (type == FlyerType.Gems)
        {
            User.instance.gems = User.instance.gems + flyingPrefab.value;
            gemsAnimator.Play("Enlarge", -1, randomTimeAnim);
        }
        else
        {
            User.instance.runes = User.instance.runes + flyingPrefab.value;
            rubiesAnimator.Play("Enlarge", -1, randomTimeAnim);
        }

        UserHeaderInfo.instance.UpdateCoins();
        // Deactivating the object returns it to the pool.
        flyingPrefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Splits amount into normalAmount icons worth normalValue each, plus at most one extra icon
    /// carrying the remainder. For example, a range result of 3 icons at 33 for amount = 100 gives an
    /// extra icon worth 1.
    /// </summary>
    public GenerationRules DetermineGenerationRules(int amount, FlyerType type)
    {
        // An amount of zero skips Ranges and yields no icons. If no range matches, Ranges returns
        // 0 icons, so the whole amount becomes one extra icon.
        GenerationRules result = new GenerationRules();
        RangeResult rangeResult;
        if (amount != 0)
        {
            if (type == FlyerType.Coins)
                rangeResult = ranges.EvaluateCoins(amount);
            else if (type == FlyerType.Gems)
                rangeResult = ranges.EvaluateGems(amount);
            else
                rangeResult = ranges.EvaluateRubies(amount);
        }
        else
        {
            rangeResult.amount = 0;
            rangeResult.value = 0;
        }

        result.normalAmount = rangeResult.amount;
        result.normalValue = rangeResult.value;
        result.extraValue = 0;
        result.extraAmount = 0;

        // Despite its name, this holds the total covered by the normal icons; the extra icon takes
        // whatever is left.
        var remainder = result.normalAmount * result.normalValue;

        if (amount - remainder != 0)
        {
            result.extraAmount = 1;
            result.extraValue = amount - remainder;
        }

        // A mismatch is only logged; the result is still returned.
        if (result.extraAmount * result.extraValue + result.normalAmount * result.normalValue != amount)
        {
            Debug.Log("Incorrect currency amount generated with: " + amount);
        }

        return result;
    }

    public void FineTuneOffSet()
    {
        // The aspect is width over height, so these values are portrait ratios. Exact matches
        // apply to 0.45, 0.75 and 0.625, a band from 0.65 to 0.67 covers 2:3, and any other aspect
        // gets (20, 430).
        float r = Camera.main.aspect;
        if (r == 0.45f)
        {
            offSet = new Vector2(-30, 325);
        }
        else if (r == 0.75f) //4:3
        {
            offSet = new Vector2(80, 520);
        }
        else if (r == 0.625f) //16:10
        {
            offSet = new Vector2(40, 450);
        }
        else if ((r > 0.65f && r < 0.67f))
        {
            offSet = new Vector2(60, 480);
        }
        else  offSet = new Vector2(20, 430);
    }
}
