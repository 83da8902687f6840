/*
 * Groups the settings of one puzzle into protected fields: ship, pilot and enemy IDs, random
 * talents, advance level, carried treasures, carried and equipped item units stored as integer
 * pairs, and load and time limits.
 */
using System.Collections.Generic;
using UnityEngine;


public class Puzzle
{
    //谜题ID
    protected int puzzleID;
    //飞机ID
    protected int shipID;
    //飞行员ID
    protected int pilotID;
    //随机天赋
    protected List<int> randomTalents;
    //敌人ID
    protected int enemyID;
    //进阶级
    protected int advanceLV;
    //携带宝物
    protected List<int> treasures;
    //携带物件
    protected List<Vector2Int> itemUnits;
    //装备物件
    protected List<Vector2Int> equiptedUnits;
    //舰载量限制
    protected int loadLimit;
    //时间限制
    protected int timeLimit;


    public Puzzle()
    { 

    }

    public void Init()
    {

    }


}
