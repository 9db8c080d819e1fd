// Stand-in for the 2DxFX sprite effects: the components and the floats the battle animates.
using UnityEngine;

public class _2dxFX_DestroyedFX : MonoBehaviour {
    public float Destroyed;
}

public class _2dxFX_Blood : MonoBehaviour {
    public float TurnToLiquid;
}
