using UnityEngine;

public enum WantedProcessStatus
{
    During,Win,Lose
}
