//ХЕЛПЕРЫ ДЛЯ ЧЕЛЛЕНЖИ
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Builds challenges out of three tasks and checks run statistics against task limits. When the
/// constructor is given tasks, it gives each one its slot index and computes its limit from the
/// challenge difficulty, the task's grow curve and its factors. The limit is then rounded to tiered
/// steps. ChallengeCheckers holds the per-run counters in CheckerData, which sums counters across
/// runs. SubHelper preallocates zeroed CheckerData slots for each SubTask type, and SimpleCheck
/// compares a count against a limit through LimmitChecker.
/// </summary>
public class Challenge
{
    //набор значений для температ таскок, на которые распадается каждая подтаска. 3 подзадачи - сама таска
    public MainTask task1, task2, task3;

	//массив значений из 3х таск, чтобы пробегаться внутри играющей сессии
    public MainTask[] tasks;

	//награда за выполнение всех трех тасок
    public RewardInfo[] rewards;
	//сложность челленджа. чем выше - тем больше requirements и больше вайсов уже
    public int difficulty;

	//пропущен ли предикт этого челленжда при генерации. и если да - на пересборке пропустить
    public int[] isSkiped = new int[3];

    /// <summary>
    /// Only difficulty and rewards are set here; task1..task3 and tasks stay null.
    /// </summary>
    public Challenge(int difficulty, params RewardInfo[] rewards)
    {
        this.difficulty = difficulty;
        this.rewards = rewards;
    }

    public Challenge(int difficulty, MainTask task1, MainTask task2, MainTask task3, params RewardInfo[] rewards)
    {
        this.difficulty = difficulty;
        
        this.task1 = task1;

        this.task2 = task2;

        this.task3 = task3;

        this.rewards = rewards;

        // The array keeps task1..task3 in order, so the loop index i is the task's slot 0..2. A
        // null entry still advances i, so later tasks keep their slot.
        tasks = new MainTask[] {task1, task2, task3};

        int i = 0;
        foreach (var item in tasks)
        {
            if (item != null)
            {
                //если это внутринигровый подзадача, тогда это не по сессии
                if (item.isAlwaysTotal)
                    item.isPerSession = false;

                item.cell = i;

                MakeTaskLimmit(item);
            }

            i++;
        }
    }

    public static float GLOBAL_TASK_FACTOR = 3;
    public static float LVL_TO_GROWFACTOR = 100f;

    /// <summary>
    /// A task whose isLimmitBuilded is set only has its temp data cleared and keeps its existing
    /// limit. Otherwise the limit is rebuilt from difficulty, the factors and growCurve.
    /// </summary>
    private void MakeTaskLimmit(MainTask task)
    {
        //factor тасок между собой
        float factor = 1f;

        if (task.isLimmitBuilded)
        {
            task.ClearTmpData();
        }
        else
        {
            task.ClearTmpData();

            if (task.subTask != null)
                factor *= task.subTask.difficulty * task.subTaskFactor;

            // Tasks that are not per session count across sessions, so their limit is tripled by
            // GLOBAL_TASK_FACTOR.
            factor *= (task.isPerSession?1:GLOBAL_TASK_FACTOR);

            //делаем growthFactor (до -100 Уровня)
            var lastKey= task.growCurve.keys[task.growCurve.keys.Length - 1];

            // Difficulty maps to curve time difficulty / 100. For example, a last key at time 1
            // gives maxGrowthLvl 100, so difficulties up to 100 read the curve directly.
            int maxGrowthLvl = (int)(lastKey.time * LVL_TO_GROWFACTOR);

            if (difficulty <= maxGrowthLvl)
            {
                //в пределах кривой
                task.limmit = task.limmitFactor * factor * task.growCurve.Evaluate(difficulty / LVL_TO_GROWFACTOR);
            }
            else
            {
                // Past the end of the curve, the baseline is the curve's value at time
                // LVL_TO_GROWFACTOR (100).
                float baseMinLimmit = task.growCurve.Evaluate(LVL_TO_GROWFACTOR);

                int declineLvl = difficulty;

                //после 115 этот параметр будет держаться в одном и том же интервале (не будет спускаться вниз)
                if (difficulty > 100 + 15)
                    declineLvl = UnityEngine.Random.Range(100, 100 + 30);

                // Each level above 100 adds 0.5 percent. For example, declineLvl 110 gives 1 +
                // 0.005 * 10 = 1.05.
                task.limmit = task.limmitFactor * factor * baseMinLimmit *
                             (1f + 0.005f * (declineLvl - LVL_TO_GROWFACTOR));

                // Adds ±3 percent jitter, so the same difficulty can yield different limits on
                // each build.
                task.limmit *= UnityEngine.Random.Range(0.97f, 1.03f);
            }

            // This multiplier applies after either branch. For example, difficulty 5 multiplies by
            // 15, difficulty 12 by 27 and difficulty 30 by 50.
            if (task.isGrowByMultiplier)
            {
                if (difficulty < 10)
                    task.limmit *= (difficulty + 10);
                else if (difficulty < 20)
                    task.limmit *= (difficulty + 15);
                else
                    task.limmit *= (difficulty + 20);
            }

            //доводим лимиты до конца
            if (task.limmit <= 1)
                task.limmit = 1;

            // Limits up to 50 are left unrounded. Above that, the step grows by tier: 5 up to 100,
            // 10 up to 500, 50 up to 2000, 100 up to 5000, 500 up to 15000, 1000 up to 150000, and
            // 10000 beyond. For example, 237 becomes round(23.7) = 24, then 240.
            if (!(task.limmit <= 50))
            {
                if (task.limmit <= 50 + 50)
                {
                    // Mathf.Round rounds halves to the even number. For example, 72.5 / 5 = 14.5
                    // rounds to 14, giving 70.
                    task.limmit = (int)Mathf.Round(task.limmit / 5);
                    task.limmit *= 5;
                }
                else if (task.limmit <= 50 + 50 + 400)
                {
                    task.limmit = (int)Mathf.Round(task.limmit / 10);
                    task.limmit *= 10;
                }
                else if (task.limmit <= 50 + 50 + 400 + 1500)
                {
                    task.limmit = (int)Mathf.Round(task.limmit / 50);
                    task.limmit *= 50;
                }
                else if (task.limmit <= 50 + 50 + 400 + 1500 + 3000)
                {
                    task.limmit = (int)Mathf.Round(task.limmit / 100);
                    task.limmit *= 100;
                }
                else if (task.limmit <= 50 + 50 + 400 + 1500 + 3000 + 10000)
                {
                    task.limmit = (int)Mathf.Round(task.limmit / 500);
                    task.limmit *= 500;
                }
                else if (task.limmit <= 50 + 50 + 400 + 1500 + 3000 + 10000 + 135000)
                {
                    task.limmit = (int)Mathf.Round(task.limmit / 1000);
                    task.limmit *= 1000;
                }
                else
                {
                    task.limmit = (int)Mathf.Round(task.limmit / 10000);
                    task.limmit *= 10000;
                }
            }


            //недосигали
            if (task.limmit <= 1)
                task.limmit = 1;

            // Values of 50 or less still carry fractions up to here, and the cast truncates them.
            // For example, 7.8 becomes 7.
            task.limmit = (int)task.limmit;
        }
    }

    /// <summary>
    /// Forwards to each task in turn, so all three task fields must be non-null.
    /// </summary>
    public void UpdateTmpData()
    {
        task1.UpdateTmpData();

        task2.UpdateTmpData();

        task3.UpdateTmpData();
    }

    public void ClearTmpData()
    {
        task1.ClearTmpData();

        task2.ClearTmpData();

        task3.ClearTmpData();
    }
}

public class ChallengeCheckers
{
    /// <summary>
    /// The constants are read by LimmitChecker. LESS and GREATER are inclusive comparisons.
    /// </summary>
    public enum CompareType
    {
        COMPARE_LESS,
        COMPARE_EQUALS,
        COMPARE_GREATER,
        COMPARE_NOT
    }

    public static CheckerData EmptyCheckerData { get; private set; }

    public struct CheckerData
    {
        public float score;
        public float distance;
        public int collectSouls;
        public int collectPickUps;
        public int spendSouls;
        public int gatherShards;

        public int tutorTask1;
        public int tutorTask2;
        public int tutorTask3;

        public float spendTime;

        public int jumps;
        public int slides;
        public int gems;

        public int soulWhileDead;

        public bool isRun;
        public bool isSlide;
        public bool isTurn;
        public bool isJump;
        public int animalForm;
        public int characterType;
        public int location;
        public bool isMagnet;
        public bool isShild;

        public bool isRunNoLimit;
        public bool isMonsterBehinde;
        public bool isDead;

        public int runningSide;

        /// <summary>
        /// Only the counters and spendTime are summed. The state flags, animalForm, characterType,
        /// location and runningSide keep this instance's values. Passing by ref avoids copying the
        /// large struct.
        /// </summary>
        public void Add(ref CheckerData otherData)
        {
            score += otherData.score;
            distance += otherData.distance;
            collectSouls += otherData.collectSouls;
            collectPickUps += otherData.collectPickUps;
            spendSouls += otherData.spendSouls;
            gatherShards += otherData.gatherShards;
            spendTime += otherData.spendTime;
            jumps += otherData.jumps;
            slides += otherData.slides;
            gems += otherData.gems;
            soulWhileDead += otherData.soulWhileDead;
        }
    }

    //=================================================================================
    //
    //SIMPLE CHECKER
    //
    //=================================================================================
	
	//проверять по условию
    private static bool LimmitChecker(float value, float limmit, CompareType compareType)
    {
        // With value 10 and limit 10, LESS, GREATER and EQUALS all return true. A compareType
        // outside the four cases returns false.
        switch (compareType)
        {
            case CompareType.COMPARE_LESS:
                return value <= limmit;

            case CompareType.COMPARE_EQUALS:
                return value == limmit;

            case CompareType.COMPARE_GREATER:
                return value >= limmit;

            case CompareType.COMPARE_NOT:
                return value != limmit;
        }

        return false;
    }

    //=================================================================================
    //
    //CHECKER MAIN/SUB
    //
    //=================================================================================

    //проверка на однот таску
    public class SubHelper
    {
        public Dictionary<SubTask.Type, CheckerData[]> subData = new Dictionary<SubTask.Type, CheckerData[]>();

        /// <summary>
        /// Every type value below TYPE_END gets its own entry. Indices 8 and up get three default
        /// CheckerData slots, and lower indices get one. All fields start at zero or false.
        /// </summary>
        public SubHelper()
        {
            for (int i = 0; i < (int)SubTask.Type.TYPE_END; i++)
            {
                //масиив под все доп таски
                if (i >= 8)
                {
                    subData.Add((SubTask.Type)i, new CheckerData[3]
                    {
                        new CheckerData(),
                        new CheckerData(),
                        new CheckerData()
                    });
                }
                else
                //масиив под все не доп таски
                {
                    subData.Add((SubTask.Type)i, new CheckerData[1]
                    {
                        new CheckerData()
                    });
                }
            }
        }
    }

    /// <summary>
    /// The result comes only from comparing count against limmit with compareType.
    /// </summary>
    public static bool SimpleCheck(float count, float limmit, CompareType compareType, bool isPerSession)
    {
        return LimmitChecker(count, limmit, compareType);
    }
}
