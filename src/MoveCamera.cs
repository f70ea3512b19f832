/*
 * Scrolls a vertical run downward and keeps it filled. Each frame this object moves down at the
 * character's current speed. Two stacked background layers are topped up from pooled sprites.
 * Traps and health drops are spawned below the view at set distances, and anything that has
 * scrolled past the top goes back to its pool. StartFunc must run before MoveUpdate, because it
 * rebuilds every pool from the container children, resets the counters and places the first
 * sprites. After that, MoveUpdate drives BFGen, TFGen, CreateTrap, CreateDrop and
 * FindTopFonUnderPers, which share the stage count, the level index currentFon and the trap
 * spacing. The top-layer sprite found at a given height sets two things: the character's side
 * limits, and which level's trap sprites and chances are used there.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveCamera : MonoBehaviour {

    [Header("Параметры для смены баланса игры:")]
    [Space]
    [Tooltip("За скольк опройденных этапов игроку начисляется монетка")]
    public int coinForPointSumm;
    [Tooltip("Анимация альфа канала Tap to start")]
    public AnimationCurve tapToStartAnim;
    /// <summary>
    /// MoveUpdate moves backFonCont down by speed × (1 − backFonSpeed) per second while the camera
    /// moves by the full speed. With speed 400 and 0.25, the container moves 300 and appears to
    /// scroll at 100, while the top layer, whose container stays put, scrolls at 400. At 0 the back
    /// layer travels with the camera and looks still. At 1 it scrolls as fast as the top layer.
    /// </summary>
    [Tooltip("Скорость заднего фона относительно переднего")]
    [Range(0, 1)]
    public float backFonSpeed;

    /// <summary>
    /// Indexed by the level number that CreateTrap derives from the top sprite at the spawn height,
    /// so it needs an entry for every level that rndMinMaxTF can yield. Any kind's array may be
    /// empty; CreateTrap then sets that kind's chance to 0 before rolling.
    /// </summary>
    [Tooltip("Спрайты для всех видов преград. Не надо трогать, если не планируется добавлять/удалять виды спрайтов(именно картинок)")]
    public TrapLevel[] trapSprites;
    
    // данная структура используется только в этом месте. здесь собраны шансы появления любых видов преград.

    //нужно для случайных перепадов фоновой текстуры. убедиться что всегда только одно значение из этого массива == 0!!!!!!!!!!!!!!!!!
    private Vector2[] rndMinMaxBF = new Vector2[] { // лучше их крутить сдвигая единицу между уровнями
        new Vector2(0, 1),
        new Vector2(2, 4),
        new Vector2(6, 7),

        new Vector2(6, 6),//не используется - ставить x и y на один уровень
        new Vector2(6, 6),//не используется - ставить x и y на один уровень
        new Vector2(6, 6),//не используется - ставить x и y на один уровень

    };
    //нужно для случайных перепадов верхней текстуры. Убедиться что всегда только одно значение из этого массива == 0!!!!!!!!!!!!!!!!!!
    private Vector2[] rndMinMaxTF = new Vector2[] {// лучше их крутить сдвигая единицу между уровнями
        new Vector2(0, 2),
        new Vector2(4, 6),
        new Vector2(8, 11),
        new Vector2(13, 15),
        new Vector2(17, 19),
        new Vector2(21, 21),
    };
    // Показывает какие фоны менять(тем самым указываем конец предыдущего зацикленного фона) и те фоны, что вставим на их место. (именно в спрайте). Порядок выполнения как в fonTimers
    private Vector2[] changeF = new Vector2[] {//1 ось в bf вторая в tf (-1 если ничего не меняется)
        new Vector2(-1, 3),
        new Vector2(5, 7),
        new Vector2(-1, 12),
        new Vector2(-1, 16),
        new Vector2(-1, 20),
    };
    /// <summary>
    /// Indexed like trapSprites. The weights are relative: CreateTrap divides 100 by their sum for
    /// the level, so 0.2 and 0.2 give the same split as 1 and 1. Zeros that CreateTrap writes here
    /// for kinds with no sprites stay in this field for the rest of the component's life.
    /// </summary>
    [Tooltip("Шансы появления тех или иных преград, для каждого уровня. Желательно не ставить все сразу ползунки на 0.")]
    public TrapLevelChances trapChance;
    /// <summary>
    /// Indexed by the top sprite number (TopFonScr.fonNum, the index into topFonSprites). x is the
    /// inset from the left side and y the inset from the right. Awake raises small values,
    /// FindTopFonUnderPers hands them to the character, and CreateTrap and CreateDrop use them to
    /// keep spawn x inside the playable strip.
    /// </summary>
    [Tooltip("Границы по Х слева и справа, для каждого верхнего фона. Порядок основан на topFonSprites")]
    public Vector2[] FonBorders;
    /// <summary>
    /// MoveUpdate divides the distance moved down by this and floors the result to get the stage
    /// count. For example, CULength 100 with the object at y −250 gives stage 2.
    /// </summary>
    [Tooltip("Длина одного этапа")]
    public int CULength;
    /// <summary>
    /// MoveUpdate compares fonTimers[currentFon] + helpFonLengthFix with the stage count, and only
    /// while that entry is above 0, so a 0 entry stops further level changes. With [10, 30] and a
    /// fix of 7, level 1 begins at stage 17 and level 2 at stage 37.
    /// </summary>
    [Tooltip("Перехода на следующий уровень. Относительно всей игры а не друг друга. Если надо чтобы первый был через 10 этапов, а второй через 20 после первого. то Первому ставим 10 а второму 30. ")]
    public float[] fonTimers;
    /// <summary>
    /// x is the starting gap, reduced every stage by curTrapdistChange. y is the floor. With x 600,
    /// y 300 and 20 per stage, the gap is 400 at stage 10. At stage 20 the result of 200 falls
    /// below 300, so 300 is used, with its own random jitter.
    /// </summary>
    [Tooltip("Расстояние между преградами. Меняется каждый этап. Начальное и конечное")]
    public Vector2 trapDistance;
    /// <summary>
    /// MoveUpdate sets curTrapdistChange to stage × this value on each new stage rather than adding
    /// to the old value.
    /// </summary>
    [Tooltip("На сколько меняется расстояние между преградами за этап")]
    public float trapChangeDistSpeedPerCU;
    [Tooltip("К дистанции прибавится случайно значени от -trapDistRnd до +trapDistRnd")]
    public float trapDistRnd;
    /// <summary>
    /// Both first-trap distances are added to trapDistance.x, not used in place of it. The help
    /// variant, together with a matching delay for the first drop, applies when any of
    /// GD.useHelp[0], [1] or [2] is 0 at StartFunc.
    /// </summary>
    [Tooltip("Расстояние до первой преграды")]
    public float firstTrapDist;
    [Tooltip("Расстояние до первой преграды Если хелп не пройден")]
    public float firstTrapDistHelp;
    /// <summary>
    /// Sampled once per moving trap (type 1) with the float Random.Range, so both ends can be
    /// returned.
    /// </summary>
    [Tooltip("Скорость движения движущихся преград.(не снарядов). рандом от и до")]
    public Vector2 moveTrapSpeed;
    [Tooltip("Скорость движения снарядов по Х")]
    public float flyTrapSpeed;
    [Tooltip("скорость поворота снарядов")]
    public float trapFlyRotateSpeed;
    [Tooltip("Траектория движения снарядов. От нее зависит положение снаряда по У")]
    public AnimationCurve flyTrapCurve;
    [Tooltip("К Начальному положению снарядов по У добавится рандомное значение из этого диапазона. Лучше меньше 0. Это дает больше шансов что снаряд не будет летать в одном месте относительно экрана.")]
    public Vector2 flyStartYRandom;
    /// <summary>
    /// Counted down by the distance the camera travels. It resets to this value after each drop
    /// that is placed and grows by 10 after a failed attempt. In the help case, the first drop
    /// comes after firstTrapDistHelp plus this value.
    /// </summary>
    [Tooltip("Расстояние через которое появляются капли пополняющие хп")]
    public float dropCreateDistance;
    /// <summary>
    /// Copied into DropScr.addHp for every drop that CreateDrop places.
    /// </summary>
    [Tooltip("На сколько капли пополняют хп")]
    [Range(0, 1)]
    public float dropAddHpPercent;
    /// <summary>
    /// Copied to every trap when CreateTrap takes it from the pool.
    /// </summary>
    [Tooltip("скорость вращения преград при столкновении с персонажем у коготорого есть доп жизни")]
    public float hittedRotationSpeed;
    [Tooltip("Коэффициент влияющий на визуальный показ скорости")]
    public float visualSpeedCoef;
    /// <summary>
    /// The Vector2 ranges from here down are sampled once per trap in CreateTrap.
    /// flyTrapRandomSpeed, flyTrapRandomWaitTimer and moveTrapRandomSpeed are also passed whole,
    /// next to a first sample, so TrapScr receives both the range and an initial value.
    /// </summary>
    [Tooltip("Скорость отдаления сталкивающихся двойных преград. Рандом от и до")]
    public Vector2 doubleMoveTrapSpeed;
    [Tooltip("Скорость сближения сталкивающихся двойных преград. Рандом от и до")]
    public Vector2 doubleHitTrapSpeed;
    [Tooltip("Время ожидания в сближенном состоянии")]
    public float doubleTimer;
    [Tooltip("Скорость сближения преград формирующих линию. Рандом от и до")]
    public Vector2 closeLineTrapSpeed;
    [Tooltip("Время до того как начнет двигаться первая платформа. Рандом от и до")]
    public Vector2 closeLineStartWaitTimer;
    [Tooltip("Время от момента как одна платформа остановилась, и до момента как начнет двигатсья следующая платформа. Рандом от и до")]
    public Vector2 closeLineWaitTimer;
    [Tooltip("Минимальная и максимальная скорость движения по Х, рандомного снаряда. Рандом от и до")]
    public Vector2 flyTrapRandomSpeed;
    [Tooltip("Задержка перед каждым стартом рандомного снаряда. Рандом от и до")]
    public Vector2 flyTrapRandomWaitTimer;
    [Tooltip("Скорость для движущихся платформ, которые меняют скорость при достижении стороны экрана. Рандом от и до")]
    public Vector2 moveTrapRandomSpeed;
    [Tooltip("Скорость движения вверх/вниз для вертикальных преград. Рандом от и до")]
    public Vector2 verticalTrapSpeed;
    /// <summary>
    /// Used in CreateTrap for vertical traps (type 12): the halves start up to this far from the
    /// centre. The value is also added to the spacing before the next trap.
    /// </summary>
    [Tooltip("Для вертикальнйо преграды. Расстояние на которое она ездит вверх/вниз. От центра")]
    public float verticalLength;

    [Space]
    [Header("Параметры не влияющие на баланс игры:")]
    public GameObject backFonCont;
    /// <summary>
    /// The children of these four containers form the pools. StartFunc collects every child in
    /// hierarchy order, including ones that are active at the time, so the containers must hold
    /// enough objects to cover the screen and the traps and drops on it.
    /// </summary>
    public GameObject topFonCont;
    public GameObject trapCont;
    public GameObject dropCont;
    /// <summary>
    /// Indexed by the inclusive ranges in rndMinMaxBF for the current level, or by changeF.x at a
    /// level change.
    /// </summary>
    public Sprite[] backFonSprites;
    /// <summary>
    /// A sprite's index here is also its fonNum on TopFonScr, the key for FonBorders and the value
    /// CreateTrap maps to a level through rndMinMaxTF.
    /// </summary>
    public Sprite[] topFonSprites;
    private Camera cam;
    /// <summary>
    /// Level index into fonTimers, changeF, rndMinMaxBF and rndMinMaxTF. It is reset to 0 by
    /// StartFunc and raised by one in MoveUpdate after the transition sprites are queued.
    /// </summary>
    public int currentFon;
    /// <summary>
    /// Whole stages passed since StartFunc, pushed to the GUI through
    /// GameControll.ChangePersCUText.
    /// </summary>
    public float currentCULength;
    private float currentCamSpeed;
    private float nextCULength;
    /// <summary>
    /// Computed right after StartFunc sets the y to 0, so it comes out as 0 there.
    /// </summary>
    private float startCULength;
    private float camBott;
    /// <summary>
    /// Bottom edge of the lowest sprite in a layer, shared scratch between BFGen, TFGen and the
    /// values addFonSprite returns.
    /// </summary>
    private float fBot;
    private Transform sprite;
    /// <summary>
    /// A field, not a local, reused as the loop counter by MoveUpdate, BFGen's callers,
    /// FindTopFonUnderPers, CreateTrap, CreateDrop and FindFonNumForTrap. The shown loops that use
    /// it call none of these methods from inside, so the counter is not shared mid-loop.
    /// </summary>
    private int uI;
    /// <summary>
    /// Shared random scratch. In CreateTrap its value from the left/right roll is later read back
    /// as moveDir for flying traps, so no other roll may reuse it in between.
    /// </summary>
    private int rndInt;
    private PersControll persScr;
    /// <summary>
    /// Each pair of active and pool lists splits one container's children: objects move from the
    /// pool to the active list when placed and back when they leave the view. Background active
    /// lists stay ordered top to bottom, because new sprites are always appended below the last one
    /// and removal takes index 0.
    /// </summary>
    private List<Transform> activeBF = new List<Transform>();
    private List<Transform> pullBF = new List<Transform>();
    private List<Transform> activeTF = new List<Transform>();
    private List<Transform> pullTF = new List<Transform>();
    private List<Transform> activeTrap = new List<Transform>();
    private List<Transform> pullTrap = new List<Transform>();
    private List<Transform> activeDrop = new List<Transform>();
    private List<Transform> pullDrop = new List<Transform>();
    /// <summary>
    /// Last top sprite number whose borders were sent to the character. StartFunc sets it to −1 so
    /// the first match always triggers an update.
    /// </summary>
    private int currentTopFon;
    /// <summary>
    /// Remaining distance before CreateTrap is tried. It decreases with camera travel each frame
    /// and is refilled from the spacing rule after each attempt.
    /// </summary>
    private float distToNextTrap;
    public float curTrapdistChange;
    /// <summary>
    /// Sum of persBaseSpeedUpPerCU over the stages since StartFunc. It is shown added to
    /// persBaseTargetSpeedSave and exposed through SpeedChangeForGui.
    /// </summary>
    private float speedChangeForGUI;
    private GameControll game;
    /// <summary>
    /// Added to every fonTimers threshold. StartFunc sets it to 0 or 7. Because of the else-if
    /// chain, three unfinished entries in GD.useHelp still add only 7.
    /// </summary>
    public float helpFonLengthFix;
    /// <summary>
    /// True after StartFunc until addFonSprite has placed one top sprite. That sprite is then
    /// switched off at once but stays in activeTF.
    /// </summary>
    private bool firstTFonHide;
    /// <summary>
    /// Each new background sprite is placed this much higher than an exact fit, so neighbours
    /// overlap by 1 unit. The same margin is added in the fill loops of BFGen and TFGen.
    /// </summary>
    private float fonBorFix = 1; //боковые границы переделать, если разница в x y осях будет отличаться более чем на 1 пиксель
    /// <summary>
    /// Codes written to TrapScr.trapType: 0 fly, 1 move, 3/4/5 static left/right/centre, 10 double,
    /// 11 random fly, 12 vertical, 13 random move, 14 close line. The value 2 only marks the static
    /// group until the second roll replaces it.
    /// </summary>
    private int trapType;
    /// <summary>
    /// 100 divided by the summed weights of the group being rolled. It is recomputed for the static
    /// sub-roll.
    /// </summary>
    private float percentTrapChance;
    private float distToNextDrop;
    /// <summary>
    /// Extra gap for the next trap. CreateTrap sets it to verticalLength after a vertical trap and
    /// to 0 for every other trap it takes from the pool.
    /// </summary>
    private float dstToTrapFixVertical;
    /// <summary>
    /// Level last passed to Audio.ChangeLoopSounds, so the call is made only when the level at the
    /// spawn point changes.
    /// </summary>
    private int actualFon;
    /// <summary>
    /// Set only by addFonSprite, when a level change inserts top sprite 3 or 12. TFGen sets it back
    /// to null when that sprite is recycled.
    /// </summary>
    public Transform trapFon; //храним фон прохождения преграды(текстура с шипами)
    /// <summary>
    /// Written together with trapFon and trapFonNum, but not cleared when TFGen nulls trapFon.
    /// </summary>
    public float trapFonDisY;
    public int trapFonNum;
    private TrapScr tempTS;

    /// <summary>
    /// Runs before StartFunc and overwrites FonBorders in place, so the inspector values act as
    /// requests that can only be raised, never lowered, for the rest of the session.
    /// </summary>
    private void Awake () {
        //рассчитываем границы для спрайтов в странном формате 960 на 1080 - под данный формат подходит размер экрана 7:4 и размер пикселя 1
        float widthIn960 = Camera.main.orthographicSize * 2 * (GD.sW / GD.sH);
        // Half of the amount by which 960 exceeds widthIn960. It is negative when the visible
        // width is larger than 960, and then no border changes.
        float lesDif = (960 - widthIn960) / 2;
        for (int uI = 0; uI < FonBorders.Length; uI++)
        {
            Vector2 temp = FonBorders[uI];
            // Each border is raised to at least lesDif. With a visible width of 540, lesDif is 210:
            // a border of 150 becomes 210, while 300 stays 300.
            FonBorders[uI] = new Vector2(temp.x >= lesDif ? temp.x : lesDif, temp.y >= lesDif ? temp.y : lesDif); //не могут быть меньше, чтобы текстуры не выезжали за край
        }
    }

    /// <summary>
    /// Can be called again to restart a run. It hides every active object, rebuilds all pools from
    /// the container children, resets the camera, the containers and all counters, and then lets
    /// BFGen and TFGen fill the screen. A null g marks the menu case for the sorting tweak below.
    /// </summary>
    public void StartFunc (PersControll scr, GameControll g = null) {
        // game is assigned only on the first call, while cam is still null. Later calls keep that
        // first GameControll even if a different g is passed.
        if (cam == null)
        {
            cam = Camera.main;
            game = g;
        }
        cam = Camera.main;
        persScr = scr;

        while(activeBF.Count > 0)
        {
            activeBF[0].gameObject.SetActive(false);
            activeBF.RemoveAt(0);
        }
        while (activeTF.Count > 0)
        {
            activeTF[0].gameObject.SetActive(false);
            activeTF.RemoveAt(0);
        }
        while (activeTrap.Count > 0)
        {
            activeTrap[0].gameObject.SetActive(false);
            activeTrap.RemoveAt(0);
        }
        while (activeDrop.Count > 0)
        {
            activeDrop[0].gameObject.SetActive(false);
            activeDrop.RemoveAt(0);
        }

        // Emptying the pools and refilling them from the children resets their order to hierarchy
        // order. It also puts back objects that were active a moment ago, which were just switched
        // off.
        while (pullBF.Count > 0)
        {
            pullBF.RemoveAt(0);
        }
        while (pullTF.Count > 0)
        {
            pullTF.RemoveAt(0);
        }
        while (pullTrap.Count > 0)
        {
            pullTrap.RemoveAt(0);
        }
        while (pullDrop.Count > 0)
        {
            pullDrop.RemoveAt(0);
        }

        for(uI = 0; uI < backFonCont.transform.childCount; uI++)
        {
            pullBF.Add(backFonCont.transform.GetChild(uI));
        }
        for (uI = 0; uI < topFonCont.transform.childCount; uI++)
        {
            pullTF.Add(topFonCont.transform.GetChild(uI));
            
            // In the menu, top sprites with a sorting order under 10 get 10 added, for example 3
            // becomes 13. The under-10 check keeps repeated calls from stacking. addFonSprite
            // later subtracts 10 from orders above 10 once the levels reach 2 or 3.
            if (g == null && topFonCont.transform.GetChild(uI).GetComponent<SpriteRenderer>().sortingOrder < 10) //для меню изменяем сортинг лейр
            {
                topFonCont.transform.GetChild(uI).GetComponent<SpriteRenderer>().sortingOrder += 10;
            }
        }
        for (uI = 0; uI < trapCont.transform.childCount; uI++)
        {
            pullTrap.Add(trapCont.transform.GetChild(uI));
        }
        for (uI = 0; uI < dropCont.transform.childCount; uI++)
        {
            pullDrop.Add(dropCont.transform.GetChild(uI));
        }

        // The containers are put GD.scHalfH above the camera. addFonSprite hangs the first sprite
        // of each layer from that y, and the layers then grow downward from there.
        transform.position = new Vector3(0, 0, -10);
        backFonCont.transform.position = new Vector2(backFonCont.transform.position.x, cam.transform.position.y + GD.scHalfH);
        topFonCont.transform.position = new Vector2(topFonCont.transform.position.x, cam.transform.position.y + GD.scHalfH);

        currentCamSpeed = 0;
        currentFon = 0;
        actualFon = 0;
        startCULength = -transform.position.y / CULength;
        currentCULength = startCULength;
        nextCULength = 0;
        game.ChangePersCUText(currentCULength);

        currentTopFon = -1;

        curTrapdistChange = 0;
        if (GD.useHelp[0] == 0 || GD.useHelp[1] == 0 || GD.useHelp[2] == 0)
        {
            // curTrapdistChange is 0 at this point, so the first gap is firstTrapDistHelp +
            // trapDistance.x ± trapDistRnd. For example, 300 + 600 with a jitter of 50 gives 850
            // to 950.
            distToNextTrap = firstTrapDistHelp + trapDistance.x - curTrapdistChange + Random.Range(-trapDistRnd, trapDistRnd);
            distToNextDrop = firstTrapDistHelp + dropCreateDistance;
        }
        else
        {
            distToNextTrap = firstTrapDist + trapDistance.x - curTrapdistChange + Random.Range(-trapDistRnd, trapDistRnd);
            distToNextDrop = dropCreateDistance;
        }

        speedChangeForGUI = 0;
        game.ChangePersSpeedText(0);

        firstTFonHide = true;

        helpFonLengthFix = 0;
        // Only the first matching entry adds 7, because the branches are chained with else-if.
        if (GD.useHelp[0] == 0)
        {
            helpFonLengthFix += 7;
        }
        else if (GD.useHelp[1] == 0)
        {
            helpFonLengthFix += 7;
        }
        else if (GD.useHelp[2] == 0)
        {
            helpFonLengthFix += 7;
        }
        // Background must exist before MoveUpdate runs, because BFGen and TFGen read activeBF[0]
        // and activeTF[0] and FindFonNumForTrap scans activeTF.
        BFGen();
        TFGen();
    }

    /// <summary>
    /// Read-only view of the speed bonus gathered since the last StartFunc, the same value that is
    /// added to persBaseTargetSpeedSave for the speed text.
    /// </summary>
    public float SpeedChangeForGui
    {
        get { return speedChangeForGUI; }
    }

    /// <summary>
    /// One frame of the run, and nothing happens once persScr.persDeath is set. The order is: move
    /// the camera and back layer, count stages, switch level, update the character's borders, spawn
    /// and recycle traps, spawn and recycle drops, then refill both layers. Spawning relies on
    /// activeTF being current from the previous frame's TFGen.
    /// </summary>
    public void MoveUpdate ()
    {
        if (!persScr.persDeath)
        {
            currentCamSpeed = persScr.persCurrentSpeed; //транзитом пишем скоростьперса в скорость камеры. Так как пока камера и перс в одной скорости, проще так, хоть и костыльно(в плане logic кода)
            transform.position = new Vector3(transform.position.x, transform.position.y - currentCamSpeed * Time.deltaTime, transform.position.z);

            backFonCont.transform.position = new Vector2(backFonCont.transform.position.x, backFonCont.transform.position.y - (currentCamSpeed - currentCamSpeed * backFonSpeed) * Time.deltaTime);

            // Example: CULength 100 and y −250 give floor(2.5 − 0) = 2. Floor keeps a stage from
            // counting until it is fully passed.
            nextCULength = Mathf.Floor(-transform.position.y / CULength - startCULength);
            if (currentCULength < nextCULength)
            {
                currentCULength = nextCULength;
                game.ChangePersCUText(currentCULength);
                speedChangeForGUI += persScr.persBaseSpeedUpPerCU;

                game.ChangePersSpeedText(speedChangeForGUI + persScr.persBaseTargetSpeedSave);

                // Per-stage HP loss, scaled by persStartSpeed / persCurrentSpeed. A character at
                // twice its start speed, 800 against 400, loses half the base amount per stage,
                // because stages then pass twice as often.
                persScr.PersChangeHP(-persScr.persHPDamagePerCU * persScr.curPersParam.hpLoss * persScr.curPersHPDWallAccel * (persScr.persStartSpeed / persScr.persCurrentSpeed), string.Empty);
                persScr.persBaseTargetSpeed += persScr.persBaseSpeedUpPerCU;
                curTrapdistChange = currentCULength * trapChangeDistSpeedPerCU;
            }

            // The back layer gets a fixed transition sprite only when changeF.x is not −1.
            // Otherwise the next back sprite is random. The top layer always gets changeF.y.
            // currentFon goes up only after both calls, because addFonSprite reads
            // changeF[currentFon] and the random ranges with the old index.
            if (fonTimers[currentFon] > 0 && currentCULength >= fonTimers[currentFon] + helpFonLengthFix)
            {
                if (changeF[currentFon].x != -1)
                {
                    addFonSprite(pullBF, activeBF, backFonCont, true);
                }
                else
                {
                    addFonSprite(pullBF, activeBF, backFonCont);
                }
                
                addFonSprite(pullTF, activeTF, topFonCont, true);
                currentFon++;
            }
            // Runs every frame so that FonBorders follow the top sprite at the character's height
            // as it scrolls past.
            FindTopFonUnderPers();
            
            distToNextTrap -= currentCamSpeed * Time.deltaTime;
            // When the countdown runs out, a trap is attempted. On success the gap restarts from
            // the spacing rule, with dstToTrapFixVertical adding the half-height of a vertical
            // trap just made. On failure the next try comes 10 units later.
            if (distToNextTrap <= 0)
            {
                if(CreateTrap())
                {
                    distToNextTrap = trapDistance.x - curTrapdistChange + Random.Range(-trapDistRnd, trapDistRnd) + dstToTrapFixVertical;
                    if (distToNextTrap < trapDistance.y) //чтобы преграды не были слишком близко
                    {
                        distToNextTrap = trapDistance.y + Random.Range(-trapDistRnd, trapDistRnd);
                    }
                }
                else
                {
                    // CreateTrap returns false when no top sprite covers the spawn height, or when
                    // that sprite's number lies in none of the rndMinMaxTF ranges (3, 7, 12, 16
                    // and 20, for example). Traps are therefore skipped across those sprites.
                    distToNextTrap += 10;
                }
            }
            
            // MoveTrap runs before the height check, so a trap moves on its last frame too. After
            // RemoveAt, uI is lowered so the element that shifted into this slot is not skipped.
            for(uI = 0; uI < activeTrap.Count; uI++)
            {
                activeTrap[uI].GetComponent<TrapScr>().MoveTrap();
                // A trap is recycled once its pivot is more than GD.scH / 2 + 100 above this
                // object's y. The same margin is used for drops below.
                if(activeTrap[uI].transform.position.y > transform.position.y + (GD.scH / 2) + 100)
                {
                    pullTrap.Add(activeTrap[uI]);

                    activeTrap[uI].gameObject.SetActive(false);
                    activeTrap.RemoveAt(uI);
                    uI--;
                }
            }

            // Works like the trap countdown: it resets to dropCreateDistance after a placed drop
            // and retries 10 units later when CreateDrop fails.
            distToNextDrop -= currentCamSpeed * Time.deltaTime;
            if (distToNextDrop <= 0)
            {
                if (CreateDrop())
                {
                    distToNextDrop = dropCreateDistance;
                }
                else
                {
                    distToNextDrop += 10;
                }
            }

            for (uI = 0; uI < activeDrop.Count; uI++)
            {
                activeDrop[uI].GetComponent<DropScr>().CheackCollision(persScr);
                // A drop marked taked by CheackCollision in this same pass goes straight back to
                // the pool, even while still on screen.
                if (activeDrop[uI].transform.position.y > transform.position.y + (GD.scH / 2) + 100 || activeDrop[uI].GetComponent<DropScr>().taked)
                {
                    pullDrop.Add(activeDrop[uI]);

                    activeDrop[uI].gameObject.SetActive(false);
                    activeDrop.RemoveAt(uI);
                    uI--;
                }
            }

            // Refilling after the move means the strip below the camera is covered before the next
            // frame draws.
            BFGen();
            TFGen();
            
        }
    }

    /// <summary>
    /// Appends random back sprites below the lowest one until its bottom edge, plus the 1-unit
    /// margin, is under the camera's bottom. Then it recycles the topmost sprite if its bottom edge
    /// is above the camera's top. With activeBF empty, fBot starts at 0, so the loop runs as long
    /// as the camera bottom is at or below 1.
    /// </summary>
    private void BFGen()//контоллируем что появлеются и исчезают спарйлы для нижнего фона
    {
        camBott = cam.transform.position.y - GD.scHalfH;
        fBot = 0;
        if (activeBF.Count > 0)
        {
            fBot = activeBF[activeBF.Count - 1].position.y - activeBF[activeBF.Count - 1].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f;
        }
        // Example: the camera bottom is −600 and the last sprite's bottom edge is −40. −39 ≥ −600,
        // so a sprite 1080 tall is added with its bottom at −1119. Then −1118 < −600 ends the
        // loop.
        while (fBot + fonBorFix>= camBott) //выключение спрайта в очереди, генерация новых
        {
            fBot = addFonSprite(pullBF, activeBF, backFonCont);
        }
        // At most one sprite leaves per call. That keeps up as long as a frame never scrolls past
        // more than one sprite height.
        if (activeBF[0].position.y - activeBF[0].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f > cam.transform.position.y + GD.scHalfH)
        {
            pullBF.Add(activeBF[0]);
            activeBF[0].gameObject.SetActive(false);
            activeBF.RemoveAt(0);
        }
    }

    /// <summary>
    /// Does the same for the top layer and also drops the trapFon reference when the sprite it
    /// points to leaves. Without that, trapFon would keep pointing at an object that has gone back
    /// to the pool and may be reused with another sprite.
    /// </summary>
    private void TFGen()//контоллируем что появлеются и исчезают спарйлы для верхнего фона
    {
        camBott = cam.transform.position.y - GD.scHalfH;
        fBot = 0;
        if (activeTF.Count > 0)
        {
            fBot = activeTF[activeTF.Count - 1].position.y - activeTF[activeTF.Count - 1].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f;
        }
        while (fBot + fonBorFix >= camBott)
        {
            fBot = addFonSprite(pullTF, activeTF, topFonCont);
        }
        if (activeTF[0].position.y - activeTF[0].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f > cam.transform.position.y + GD.scHalfH)
        {
            if(activeTF[0] == trapFon)
            {
                trapFon = null;
            }
            pullTF.Add(activeTF[0]);
            activeTF[0].gameObject.SetActive(false);
            activeTF.RemoveAt(0);
        }
    }

    //splitFons - тот случай когда мы меняем фоны. при первом использовании фона изменятся фоны местами.
    private float addFonSprite(List<Transform> pull, List<Transform> act, GameObject cont, bool split = false)
    {
        // Takes the first pooled object, gives it a sprite, sets it active and appends it to act,
        // placed just under the current lowest sprite. It returns that object's bottom edge
        // (centre y minus half the sprite height), which BFGen and TFGen compare with the camera
        // bottom. split selects the level-change sprites from changeF[currentFon] instead of a
        // random pick.
        sprite = pull[0];
        pull.RemoveAt(0);
        if (split)
        {
            if (cont == backFonCont)
            {
                sprite.GetComponent<SpriteRenderer>().sprite = backFonSprites[(int)changeF[currentFon].x];
            }
            else
            {
                // Only transition sprites 3 and 12 are recorded as trapFon, with fixed values for
                // trapFonDisY and trapFonNum. Other transition sprites leave trapFon as it was.
                if ((int)changeF[currentFon].y == 3)
                {
                    trapFon = sprite;
                    trapFonDisY = 395;
                    trapFonNum = 3;
                }
                else if ((int)changeF[currentFon].y == 12)
                {
                    trapFon = sprite;
                    trapFonDisY = 244;
                    trapFonNum = 12;
                }

                sprite.GetComponent<SpriteRenderer>().sprite = topFonSprites[(int)changeF[currentFon].y];
                // Transition sprites drop back below 10 from level 2 on, random top sprites only
                // from level 3 on, and only if the menu offset from StartFunc is still on them.
                if (currentFon >= 2 && sprite.GetComponent<SpriteRenderer>().sortingOrder > 10)
                {
                    sprite.GetComponent<SpriteRenderer>().sortingOrder -= 10;
                }
                sprite.GetComponent<TopFonScr>().fonNum = (int)changeF[currentFon].y;
            }
            // Entry 44 + currentFon is sent to GameControll.ChangeAchieveData only while it is
            // still 0. Each level change is reported this way, for the back layer and again for
            // the top layer if the entry is still 0.
            if (GD.achieveComplete[44 + currentFon] == 0)
            {
                Camera.main.GetComponent<GameControll>().ChangeAchieveData(new int[] { 44 + currentFon }, 1, true, false);
            }
        }
        else if (cont == backFonCont)
        {
            // The integer Random.Range excludes its upper bound, so the + 1 makes y inclusive.
            // Level 0, with range (0, 1), picks sprite 0 or 1.
            sprite.GetComponent<SpriteRenderer>().sprite = backFonSprites[Random.Range((int)rndMinMaxBF[currentFon].x, (int)rndMinMaxBF[currentFon].y + 1)];
        }
        else
        {
            // The chosen number is saved as fonNum, which is later the key for FonBorders and for
            // mapping back to a level in CreateTrap.
            rndInt = Random.Range((int)rndMinMaxTF[currentFon].x, (int)rndMinMaxTF[currentFon].y + 1);

            sprite.GetComponent<SpriteRenderer>().sprite = topFonSprites[rndInt];
            if(currentFon >=3 && sprite.GetComponent<SpriteRenderer>().sortingOrder > 10)
            {
                sprite.GetComponent<SpriteRenderer>().sortingOrder -= 10;
            }
            sprite.GetComponent<TopFonScr>().fonNum = rndInt;
        }
        
        if (act.Count > 0)
        {
            // The new sprite is stacked under the previous one: its centre goes half of each
            // height below the previous centre, plus the 1-unit overlap. With the previous sprite
            // at y 500 and both 1080 tall, the new centre is 500 − 540 − 540 + 1 = −579.
            sprite.transform.position = new Vector2(sprite.transform.position.x, 
                                                    act[act.Count - 1].position.y - act[act.Count - 1].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f
                                                    - sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f + fonBorFix
                                                    );
            //ошибка из-за того что первый фон отрисовывается и исчезает... два прохода замедляют

        }
        else
        {
            // With no sprite yet, the first one hangs from the container's y: its top edge sits 1
            // unit above the container.
            sprite.transform.position = new Vector2(sprite.transform.position.x, 
                                                    cont.transform.position.y - sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f + fonBorFix);
            //ошибка здесь тоже(только раз) ошибка из-за отваливания первого фона. если начинать с normal дороги то ошибки нет

        }
        sprite.gameObject.SetActive(true);
        act.Add(sprite);

        // The first top sprite after StartFunc is hidden straight away but kept in activeTF. Later
        // sprites still stack below it, and the lookups by height still see it.
        if(cont == topFonCont && firstTFonHide) //быстро создаем первый фон, но выключем, чтобы он учавствовал в коде ( + визуально при этой проблеме его под низ подгонять сложно).
        {
            firstTFonHide = false;
            sprite.gameObject.SetActive(false);
        }

        return sprite.position.y - sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f; //возвращам верхнуюю точку для того чтобы адаптировать код ниже
    }

    /// <summary>
    /// Scans activeTF from the top for the first sprite whose vertical span holds the character's
    /// y. Because neighbours overlap by 1 unit, the upper sprite wins at a seam. Borders are sent
    /// to the character only when the sprite number changes. If no sprite matches, the last borders
    /// stay.
    /// </summary>
    private void FindTopFonUnderPers() //обновляем позицию
    {
        for(uI = 0; uI < activeTF.Count; uI++)
        {
            if(persScr.transform.position.y >= activeTF[uI].position.y - activeTF[uI].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f)
            {
                if (persScr.transform.position.y <= activeTF[uI].position.y + activeTF[uI].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2f)
                {
                    if (currentTopFon != activeTF[uI].GetComponent<TopFonScr>().fonNum)
                    {
                        currentTopFon = activeTF[uI].GetComponent<TopFonScr>().fonNum;
                        persScr.targetMaxPosX = FonBorders[currentTopFon];
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rolls one trap for the level at the spawn height and takes an object from pullTrap. It sets
    /// that object's TrapScr fields for the chosen kind and places it. The result is false only
    /// when no top sprite covers the spawn height or that sprite maps to no level; in every other
    /// case it returns true and MoveUpdate starts a full new gap.
    /// </summary>
    private bool CreateTrap () //подбираем преграду из активичированного спрайта и создаем ей ТРАНСФОМ, затем присваиваем скрипт - настраиваем его
    {
        bool success = false;

        // Spawn height: GD.scH / 2 + 50 below this object's y. Flying traps add flyStartYRandom to
        // it, and vertical traps lower it further.
        float creatPos = transform.position.y - GD.scH / 2 - 50;
        float spanY = 0;
        bool canCreateTrap = true;

        int tFnum = FindFonNumForTrap(creatPos);

        float posX = -1;

        if(tFnum != -1) // если мы ищем фон фон должен быть 99,99% времени(именно мы ищем - не заспавнили еще новую преграду)
        {
            int FonLvl = -1;
            // The level is the index of the first rndMinMaxTF range that holds the sprite number.
            // Sprite 5 lies in (4, 6) and gives level 1; sprite 3 lies in no range and gives −1.
            for (uI = 0; uI < rndMinMaxTF.Length; uI++)
            {
                if (tFnum >= rndMinMaxTF[uI].x && tFnum <= rndMinMaxTF[uI].y)
                {
                    FonLvl = uI;
                    break;
                }
            }
            // Music follows the level at the spawn point rather than currentFon, so it changes
            // when the first sprite of a new level reaches spawn height.
            if(actualFon != FonLvl && FonLvl != -1) //меняем фоновую музыку с задержкой
            {
                actualFon = FonLvl;
                Camera.main.GetComponent<Audio>().ChangeLoopSounds(actualFon, true);
            }

            if (FonLvl != -1)
            {

                Sprite trapSprite = null; //если обнулится фонлвл то крашь

                //проверяем массив преград на количество спрайтов(чтобы не выпали нулевые)
                if(trapSprites[FonLvl].flyTraps.Length == 0)
                {
                    // Zeroing a kind with an empty sprite array keeps the roll below from picking
                    // it. An index into an empty array would fail.
                    trapChance.trapLevelsChance[FonLvl].flyTraps = 0;
                }
                if (trapSprites[FonLvl].moveTraps.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].moveTraps = 0;
                }
                if (trapSprites[FonLvl].staticLTraps.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].staticTrapsLeft = 0;
                }
                if (trapSprites[FonLvl].staticRTraps.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].staticTrapsRight = 0;
                }
                if (trapSprites[FonLvl].staticCTraps.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].staticTrapsCenter = 0;
                }
                if(trapSprites[FonLvl].doubleMove.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].doubleMove = 0;
                }
                if(trapSprites[FonLvl].flyTrapsRandom.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].flyTrapsRandom = 0;
                }
                if (trapSprites[FonLvl].verticalTrap.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].verticalTrap = 0;
                }
                if (trapSprites[FonLvl].moveTrapsRandom.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].moveTrapsRandom = 0;
                }
                if (trapSprites[FonLvl].closeLineTrap.Length == 0)
                {
                    trapChance.trapLevelsChance[FonLvl].closeLineTrap = 0;
                }

                //выбираем тип преграды

                spanY = 0;
                // spanY is the total weight for the level. Here it only feeds percentTrapChance;
                // in the static sub-roll it is reused for the three static weights.
                spanY += trapChance.trapLevelsChance[FonLvl].flyTraps;
                spanY += trapChance.trapLevelsChance[FonLvl].moveTraps;
                spanY += trapChance.trapLevelsChance[FonLvl].staticTrapsLeft;
                spanY += trapChance.trapLevelsChance[FonLvl].staticTrapsRight;
                spanY += trapChance.trapLevelsChance[FonLvl].staticTrapsCenter;
                spanY += trapChance.trapLevelsChance[FonLvl].doubleMove;
                spanY += trapChance.trapLevelsChance[FonLvl].flyTrapsRandom;
                spanY += trapChance.trapLevelsChance[FonLvl].verticalTrap;
                spanY += trapChance.trapLevelsChance[FonLvl].moveTrapsRandom;
                spanY += trapChance.trapLevelsChance[FonLvl].closeLineTrap;

                // Scales the weights to shares of 100. Weights 0.5 and 0.5 give 100 / 1 = 100 each
                // time, so the shares are 50 and 50.
                percentTrapChance = 100 / spanY;//сумма на возможность спавна (процент от 99) //не 100 потому что могут вылезать одновременно две преграды.

                // The integer overload excludes 100, so rndInt lies in 1..99.
                rndInt = Random.Range(1, 100);

                // The ladder compares the roll with running totals of the scaled weights. With fly
                // 0.5 and move 0.5 the limits are 50 and 100: a roll of 30 gives type 0, a roll of
                // 70 gives type 1.
                if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance)
                {
                    trapType = 0;
                }
                else if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance + trapChance.trapLevelsChance[FonLvl].moveTraps * percentTrapChance)
                {
                    trapType = 1;
                }
                else if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance + trapChance.trapLevelsChance[FonLvl].moveTraps * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsRight * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsCenter * percentTrapChance)
                {
                    // All three static kinds share one band here. A second roll in case 2 then
                    // splits that band into left, right or centre.
                    trapType = 2;
                }
                else if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance + trapChance.trapLevelsChance[FonLvl].moveTraps * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsRight * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsCenter * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].doubleMove * percentTrapChance)
                {
                    trapType = 10;
                }
                else if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance + trapChance.trapLevelsChance[FonLvl].moveTraps * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsRight * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsCenter * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].doubleMove * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].flyTrapsRandom * percentTrapChance)
                {
                    trapType = 11;
                }
                else if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance + trapChance.trapLevelsChance[FonLvl].moveTraps * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsRight * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsCenter * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].doubleMove * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].flyTrapsRandom * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].verticalTrap * percentTrapChance)
                {
                    trapType = 12;
                }
                else if (rndInt < trapChance.trapLevelsChance[FonLvl].flyTraps * percentTrapChance + trapChance.trapLevelsChance[FonLvl].moveTraps * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsRight * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].staticTrapsCenter * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].doubleMove * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].flyTrapsRandom * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].verticalTrap * percentTrapChance
                                + trapChance.trapLevelsChance[FonLvl].moveTrapsRandom * percentTrapChance)
                {
                    trapType = 13;
                }
                else
                {
                    // The close-line kind takes whatever share is left above the last running
                    // total.
                    trapType = 14;
                }

                switch (trapType)
                {
                    case 0:
                        rndInt = Random.Range(0, trapSprites[FonLvl].flyTraps.Length);
                        trapSprite = trapSprites[FonLvl].flyTraps[rndInt];
                        rndInt = Random.Range(0, 2);
                        if(rndInt == 0)
                        {
                            // Flying traps start a full sprite width outside the left or right
                            // edge at GD.scW / 2. The 0 or 1 left in rndInt becomes moveDir later.
                            posX = - GD.scW / 2 - trapSprite.bounds.size.x;
                        }
                        else
                        {
                            posX = GD.scW / 2 + trapSprite.bounds.size.x;
                        }
                        break;
                    case 1:
                        rndInt = Random.Range(0, trapSprites[FonLvl].moveTraps.Length);
                        trapSprite = trapSprites[FonLvl].moveTraps[rndInt];
                        // The x range is the playable strip for this top sprite, with half the
                        // trap's width kept clear of each border.
                        posX = Random.Range(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2), GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        break;
                    case 2:
                        // This roll uses only the static weights. Left 1 and right 1 give 50 each,
                        // so 1..49 picks left and 50..99 picks right.
                        spanY = 0;
                        spanY += trapChance.trapLevelsChance[FonLvl].staticTrapsLeft;
                        spanY += trapChance.trapLevelsChance[FonLvl].staticTrapsRight;
                        spanY += trapChance.trapLevelsChance[FonLvl].staticTrapsCenter;

                        percentTrapChance = 100 / spanY;

                        rndInt = Random.Range(1, 100);
                        if (rndInt < trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance)
                        {
                            trapType = 3;
                            rndInt = Random.Range(0, trapSprites[FonLvl].staticLTraps.Length);
                            trapSprite = trapSprites[FonLvl].staticLTraps[rndInt];
                            posX = -GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2);
                        }
                        else if (rndInt < trapChance.trapLevelsChance[FonLvl].staticTrapsLeft * percentTrapChance + trapChance.trapLevelsChance[FonLvl].staticTrapsRight * percentTrapChance)
                        {
                            trapType = 4;
                            rndInt = Random.Range(0, trapSprites[FonLvl].staticRTraps.Length);
                            trapSprite = trapSprites[FonLvl].staticRTraps[rndInt];
                            posX = GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2);
                        }
                        else if (trapChance.trapLevelsChance[FonLvl].staticTrapsCenter > 0)
                        {
                            trapType = 5;
                            rndInt = Random.Range(0, trapSprites[FonLvl].staticCTraps.Length);
                            trapSprite = trapSprites[FonLvl].staticCTraps[rndInt];
                            posX = Random.Range(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2), GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        }
                        else
                        {
                            // Reached only when left and right both miss and the centre weight is
                            // 0. The trap is then not built, but the method still reports success.
                            print("преграды не установлены для уровня " + FonLvl);
                            canCreateTrap = false;
                        }
                        break;
                    case 10:
                        rndInt = Random.Range(0, trapSprites[FonLvl].doubleMove.Length);
                        trapSprite = trapSprites[FonLvl].doubleMove[rndInt];
                        break;
                    case 11:
                        rndInt = Random.Range(0, trapSprites[FonLvl].flyTrapsRandom.Length);
                        trapSprite = trapSprites[FonLvl].flyTrapsRandom[rndInt];
                        rndInt = Random.Range(0, 2);
                        if (rndInt == 0)
                        {
                            posX = -GD.scW / 2 - trapSprite.bounds.size.x;
                        }
                        else
                        {
                            posX = GD.scW / 2 + trapSprite.bounds.size.x;
                        }
                        break;
                    case 12:
                        rndInt = Random.Range(0, trapSprites[FonLvl].verticalTrap.Length);
                        trapSprite = trapSprites[FonLvl].verticalTrap[rndInt];
                        // Vertical and close-line traps sit at x 0, because their visible parts
                        // are children placed one by one below.
                        posX = 0;
                        break;
                    case 13:
                        rndInt = Random.Range(0, trapSprites[FonLvl].moveTrapsRandom.Length);
                        trapSprite = trapSprites[FonLvl].moveTrapsRandom[rndInt];
                        posX = Random.Range(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2), GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        break;
                    case 14:
                        rndInt = Random.Range(0, trapSprites[FonLvl].closeLineTrap.Length);
                        trapSprite = trapSprites[FonLvl].closeLineTrap[rndInt];
                        posX = 0;
                        break;
                }

                // canCreateTrap is false only from the static sub-roll. An empty pullTrap also
                // skips building, while success is still set.
                if (canCreateTrap && pullTrap.Count > 0)
                {
                    sprite = pullTrap[0];
                    pullTrap.RemoveAt(0);

                    // Zeroed here so that only a vertical trap made in this call adds extra gap to
                    // the next one.
                    dstToTrapFixVertical = 0;

                    tempTS = sprite.GetComponent<TrapScr>();

                    // Pooled traps keep the state of their last use. The reset, the hidden
                    // children and the re-enabled renderer give every kind the same starting point
                    // before its own setup.
                    tempTS.ResetTransforms();
                    for (uI = 0; uI < sprite.childCount; uI++)
                    {
                        sprite.GetChild(uI).gameObject.SetActive(false);
                    }

                    tempTS.GetComponent<SpriteRenderer>().enabled = true;

                    tempTS.trapType = trapType;
                    tempTS.spriteLength = trapSprite.bounds.size.x;
                    tempTS.canHit = true;
                    tempTS.persScr = persScr;
                    tempTS.hittedRotationDir = 0;
                    tempTS.hittedRotationSpeed = hittedRotationSpeed;
                    tempTS.persFlyed = false;
                    sprite.gameObject.SetActive(true);
                    // Every trap gets the same clip from Audio.soundsData. Moving kinds play it
                    // below, and the others pause it.
                    sprite.GetComponent<AudioSource>().clip = Camera.main.GetComponent<Audio>().soundsData[19].clip;

                    if (trapType == 1)
                    {
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2),
                                                           GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        tempTS.moveTrapSpeed = Random.Range(moveTrapSpeed.x, moveTrapSpeed.y);
                        tempTS.moveDir = Random.Range(0, 2);
                        // trapCornersY is creatPos plus half the sprite height, the trap's top
                        // edge in world y.
                        tempTS.trapCornersY = creatPos + trapSprite.bounds.size.y / 2;

                        sprite.GetComponent<AudioSource>().Play();
                        if (GD.sndOff == 0)
                        {
                            sprite.GetComponent<AudioSource>().volume = Camera.main.GetComponent<Audio>().soundsData[19].volume;
                        }
                        else
                        {
                            sprite.GetComponent<AudioSource>().volume = 0;
                        }
                    }
                    else if (trapType == 0)
                    {
                        // Flying traps get their bounds outside both screen edges, matching the
                        // start x chosen in the switch.
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x,
                                                           GD.scW / 2+ trapSprite.bounds.size.x
                                                           );
                        tempTS.flyTrapSpeed = flyTrapSpeed;
                        tempTS.flyCurve = flyTrapCurve;
                        // rndInt still holds the 0/1 side roll from the switch; nothing between
                        // there and here rerolls it.
                        tempTS.moveDir = rndInt;
                        creatPos += Random.Range(flyStartYRandom.x, flyStartYRandom.y);
                        tempTS.flyStartPosY = creatPos;
                        tempTS.flyTrapRadius = trapSprite.bounds.size.y / 2;
                        sprite.GetComponent<AudioSource>().Pause();
                    }
                    else if (trapType >= 3 && trapType < 10)
                    {
                        tempTS.trapCornersY = creatPos + trapSprite.bounds.size.y / 2;

                        sprite.GetComponent<AudioSource>().Pause();
                    }
                    else if (trapType == 10)
                    {
                        // Double traps use two children with the same sprite, and the parent's own
                        // renderer is switched off.
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2),
                                                           GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        tempTS.doubleMoveTrapSpeed = Random.Range(doubleMoveTrapSpeed.x, doubleMoveTrapSpeed.y);
                        tempTS.doubleHitTrapSpeed = Random.Range(doubleHitTrapSpeed.x, doubleHitTrapSpeed.y);
                        tempTS.doubleTimer = doubleTimer;
                        tempTS.doubleCurTimer = 0;
                        tempTS.moveDir = 0;
                        tempTS.trapCornersY = creatPos + trapSprite.bounds.size.y / 2;
                        sprite.GetComponent<AudioSource>().Play();
                        if (GD.sndOff == 0)
                        {
                            sprite.GetComponent<AudioSource>().volume = Camera.main.GetComponent<Audio>().soundsData[19].volume;
                        }
                        else
                        {
                            sprite.GetComponent<AudioSource>().volume = 0;
                        }

                        sprite.GetChild(0).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(0).gameObject.SetActive(true);

                        sprite.GetChild(1).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(1).gameObject.SetActive(true);

                        tempTS.activeChilds = new List<Transform>();
                        tempTS.activeChilds.Add(sprite.GetChild(0));
                        tempTS.activeChilds.Add(sprite.GetChild(1));

                        // bTempFix lies between the left border and minus half a width, so the
                        // halves at most touch at the centre. With a left border of −300 and width
                        // 100, a roll of −200 puts the halves at −200 and 200.
                        float bTempFix = Random.Range(tempTS.moveBordersLR.x, -trapSprite.bounds.size.x / 2);
                        sprite.GetChild(0).position = new Vector2(bTempFix, sprite.position.y);
                        sprite.GetChild(1).position = new Vector2(-bTempFix, sprite.position.y);

                        tempTS.GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (trapType == 11)
                    {
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x,
                                                           GD.scW / 2 + trapSprite.bounds.size.x
                                                           );
                        tempTS.flyTrapRandomWaitTimer = flyTrapRandomWaitTimer;
                        tempTS.flyTrapRandomCurWaitTimer = Random.Range(flyTrapRandomWaitTimer.x, flyTrapRandomWaitTimer.y);
                        tempTS.flyCurve = flyTrapCurve;
                        tempTS.flyTrapRandomSpeed = flyTrapRandomSpeed;
                        tempTS.flyTrapSpeed = Random.Range(flyTrapRandomSpeed.x, flyTrapRandomSpeed.y);
                        tempTS.flyTrapRandomStartPos = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x, GD.scW / 2 + trapSprite.bounds.size.x);
                        tempTS.moveDir = rndInt;
                        creatPos += Random.Range(flyStartYRandom.x, flyStartYRandom.y);
                        tempTS.flyStartPosY = creatPos;
                        tempTS.flyTrapRadius = trapSprite.bounds.size.y / 2;
                        sprite.GetComponent<AudioSource>().Pause();
                    }
                    else if (trapType == 12)
                    {
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2),
                                                           GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        tempTS.verticalSpeed = Random.Range(verticalTrapSpeed.x, verticalTrapSpeed.y);
                        tempTS.moveDir = Random.Range(0, 2);
                        tempTS.verticalLength = verticalLength;
                        tempTS.verticalHalfHeight = trapSprite.bounds.size.y / 2;
                        sprite.GetComponent<AudioSource>().Play();
                        if (GD.sndOff == 0)
                        {
                            sprite.GetComponent<AudioSource>().volume = Camera.main.GetComponent<Audio>().soundsData[19].volume;
                        }
                        else
                        {
                            sprite.GetComponent<AudioSource>().volume = 0;
                        }

                        sprite.GetChild(0).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(0).gameObject.SetActive(true);

                        sprite.GetChild(1).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(1).gameObject.SetActive(true);

                        sprite.GetChild(2).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(2).gameObject.SetActive(true);

                        sprite.GetChild(3).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(3).gameObject.SetActive(true);

                        tempTS.activeChilds = new List<Transform>();
                        tempTS.activeChilds.Add(sprite.GetChild(0));
                        tempTS.activeChilds.Add(sprite.GetChild(1));
                        tempTS.activeChilds.Add(sprite.GetChild(2));
                        tempTS.activeChilds.Add(sprite.GetChild(3));


                        // The left pair is raised and the right pair lowered by the same random
                        // amount within verticalLength. The pivot is also lowered by that amount,
                        // so the upper pair lands at the old spawn height after the final move.
                        float bTempFix = Random.Range(0, verticalLength);
                        creatPos -= bTempFix;
                        sprite.GetChild(0).position = new Vector2(-GD.scW / 2 + trapSprite.bounds.size.x / 2, sprite.position.y + bTempFix);
                        sprite.GetChild(1).position = new Vector2(-GD.scW / 2 + trapSprite.bounds.size.x / 2 + trapSprite.bounds.size.x, sprite.position.y + bTempFix);

                        sprite.GetChild(3).position = new Vector2(GD.scW / 2 - trapSprite.bounds.size.x / 2, sprite.position.y - bTempFix);
                        sprite.GetChild(2).position = new Vector2(GD.scW / 2 - trapSprite.bounds.size.x / 2 - trapSprite.bounds.size.x, sprite.position.y - bTempFix);

                        tempTS.GetComponent<SpriteRenderer>().enabled = false;

                        // The next gap grows by verticalLength, so the lower pair's travel does
                        // not run into the following trap.
                        dstToTrapFixVertical = verticalLength;//для того чтобы не было вертикального отступа между преградами
                    }
                    else if (trapType == 13)
                    {
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2),
                                                           GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        tempTS.moveTrapRandomSpeed = moveTrapRandomSpeed;
                        tempTS.moveTrapSpeed = Random.Range(moveTrapRandomSpeed.x, moveTrapRandomSpeed.y);
                        tempTS.moveDir = Random.Range(0, 2);
                        tempTS.trapCornersY = creatPos + trapSprite.bounds.size.y / 2;

                        sprite.GetComponent<AudioSource>().Play();
                        if (GD.sndOff == 0)
                        {
                            sprite.GetComponent<AudioSource>().volume = Camera.main.GetComponent<Audio>().soundsData[19].volume;
                        }
                        else
                        {
                            sprite.GetComponent<AudioSource>().volume = 0;
                        }
                    }
                    else if (trapType == 14)
                    {
                        // All five close-line children start stacked one half-width outside the
                        // right edge when moveDir is 0, or the left edge otherwise. TrapScr then
                        // moves them in one at a time from closeCurPlatform 0.
                        tempTS.moveBordersLR = new Vector2(-GD.scW / 2 + (FonBorders[tFnum].x + trapSprite.bounds.size.x / 2),
                                                           GD.scW / 2 - (FonBorders[tFnum].y + trapSprite.bounds.size.x / 2));
                        tempTS.closeLineTrapSpeed = Random.Range(closeLineTrapSpeed.x, closeLineTrapSpeed.y);
                        tempTS.closeLineStartWaitTimer = Random.Range(closeLineStartWaitTimer.x, closeLineStartWaitTimer.y);
                        tempTS.closeLineWaitTimer = Random.Range(closeLineWaitTimer.x, closeLineWaitTimer.y);
                        tempTS.closeCreateLine = true;
                        tempTS.closeCurPlatform = 0;
                        tempTS.closeCurWaitTimer = 0;
                        tempTS.moveDir = Random.Range(0, 2);
                        tempTS.trapCornersY = creatPos + trapSprite.bounds.size.y / 2;


                        sprite.GetComponent<AudioSource>().Play();
                        if (GD.sndOff == 0)
                        {
                            sprite.GetComponent<AudioSource>().volume = Camera.main.GetComponent<Audio>().soundsData[19].volume;
                        }
                        else
                        {
                            sprite.GetComponent<AudioSource>().volume = 0;
                        }


                        sprite.GetChild(0).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(0).gameObject.SetActive(true);

                        sprite.GetChild(1).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(1).gameObject.SetActive(true);

                        sprite.GetChild(2).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(2).gameObject.SetActive(true);

                        sprite.GetChild(3).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(3).gameObject.SetActive(true);

                        sprite.GetChild(4).GetComponent<SpriteRenderer>().sprite = trapSprite;
                        sprite.GetChild(4).gameObject.SetActive(true);

                        tempTS.activeChilds = new List<Transform>();
                        tempTS.activeChilds.Add(sprite.GetChild(0));
                        tempTS.activeChilds.Add(sprite.GetChild(1));
                        tempTS.activeChilds.Add(sprite.GetChild(2));
                        tempTS.activeChilds.Add(sprite.GetChild(3));
                        tempTS.activeChilds.Add(sprite.GetChild(4));

                        if(tempTS.moveDir == 0)
                        {
                            sprite.GetChild(0).position = new Vector2(GD.scW / 2 + trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(1).position = new Vector2(GD.scW / 2 + trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(2).position = new Vector2(GD.scW / 2 + trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(3).position = new Vector2(GD.scW / 2 + trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(4).position = new Vector2(GD.scW / 2 + trapSprite.bounds.size.x / 2, sprite.position.y);
                        }
                        else
                        {
                            sprite.GetChild(0).position = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(1).position = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(2).position = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(3).position = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x / 2, sprite.position.y);
                            sprite.GetChild(4).position = new Vector2(-GD.scW / 2 - trapSprite.bounds.size.x / 2, sprite.position.y);
                        }

                        tempTS.GetComponent<SpriteRenderer>().enabled = false;
                    }
                    

                    // The sprite is set on the parent even for kinds whose parent renderer is off.
                    // The position is set last, and since the parts are children, the offsets set
                    // above move with the parent.
                    sprite.GetComponent<SpriteRenderer>().sprite = trapSprite;
                    sprite.transform.position = new Vector2(posX, creatPos);

                    activeTrap.Add(sprite);
                }
                success = true;
            }

            
        }
        return success;
    }

    /// <summary>
    /// Places one drop at the same spawn height as traps, at a random x inside the borders of the
    /// top sprite there. It fails, and MoveUpdate retries 10 units later, on the same height
    /// lookups that stop CreateTrap.
    /// </summary>
    private bool CreateDrop()
    {
        bool success = false;

        float creatPos = transform.position.y - GD.scH / 2 - 50;

        int tFnum = FindFonNumForTrap(creatPos);
        
        if (tFnum != -1) // если мы ищем фон фон должен быть 99,99% времени(именно мы ищем - не заспавнили еще новую преграду)
        {
            int FonLvl = -1;
            for (uI = 0; uI < rndMinMaxTF.Length; uI++)
            {
                if (tFnum >= rndMinMaxTF[uI].x && tFnum <= rndMinMaxTF[uI].y)
                {
                    FonLvl = uI;
                    break;
                }
            }

            if (FonLvl != -1)
            {
                // Half the width of the container's first child is used for every drop, so all
                // drop sprites are taken to be the same width.
                float xabs = dropCont.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x / 2;
                float posX = Random.Range(-GD.scW / 2 + (FonBorders[tFnum].x + xabs), GD.scW / 2 - (FonBorders[tFnum].y + xabs));

                sprite = pullDrop[0];
                pullDrop.RemoveAt(0);

                sprite.GetComponent<DropScr>().taked = false;
                sprite.GetComponent<DropScr>().addHp = dropAddHpPercent;

                sprite.transform.position = new Vector2(posX, creatPos);

                sprite.gameObject.SetActive(true);
                activeDrop.Add(sprite);

                success = true;
            }           
        }
        return success;
    }

    /// <summary>
    /// Returns the fonNum of the first top sprite, scanning from the top, whose vertical span holds
    /// yPos, or −1 if none does. At a 1-unit seam the upper sprite wins. Hidden sprites in activeTF
    /// are included.
    /// </summary>
    private int FindFonNumForTrap (float yPos)
    {
        int tFnum = -1;

        for (uI = 0; uI < activeTF.Count; uI++)
        {
            if (yPos >= activeTF[uI].position.y - activeTF[uI].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2)
            {
                if (yPos <= activeTF[uI].position.y + activeTF[uI].GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2)
                {
                    tFnum = activeTF[uI].GetComponent<TopFonScr>().fonNum;
                    break;
                }
            }
        }

        return tFnum;
    }

    /// <summary>
    /// Relative weights of each trap kind for one level, read by CreateTrap as shares of their sum.
    /// </summary>
    [System.Serializable]
    public struct TrapChances
    {
        [Range(0, 1)]
        public float flyTraps;
        [Range(0, 1)]
        public float moveTraps;
        [Range(0, 1)]
        public float staticTrapsLeft;
        [Range(0, 1)]
        public float staticTrapsRight;
        [Range(0, 1)]
        public float staticTrapsCenter;
        [Range(0, 1)]
        public float doubleMove;
        [Range(0, 1)]
        public float flyTrapsRandom;
        [Range(0, 1)]
        public float verticalTrap;
        [Range(0, 1)]
        public float moveTrapsRandom;
        [Range(0, 1)]
        public float closeLineTrap;
    }

    /// <summary>
    /// Sprite choices for each trap kind on one level. Arrays may be empty, which turns that kind
    /// off for the level in CreateTrap.
    /// </summary>
    [System.Serializable]
    public struct TrapLevel
    {
        public Sprite[] flyTraps;
        public Sprite[] moveTraps;
        public Sprite[] staticLTraps;
        public Sprite[] staticRTraps;
        public Sprite[] staticCTraps;
        public Sprite[] doubleMove;
        public Sprite[] flyTrapsRandom;
        public Sprite[] verticalTrap;
        public Sprite[] moveTrapsRandom;
        public Sprite[] closeLineTrap;
    }

    /// <summary>
    /// Wraps the per-level array so it shows as one inspector field. Its index matches trapSprites
    /// and the level from rndMinMaxTF.
    /// </summary>
    [System.Serializable]
    public struct TrapLevelChances
    {
        public TrapChances[] trapLevelsChance;
    }
}
