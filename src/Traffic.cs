/*
 * Loops two cars across the scene, each tweening from its saved start to local x -100 or 100 and
 * then respawning from its completion callback.
 */
using DG.Tweening;
using UnityEngine;

public class Traffic : MonoBehaviour
{
    public GameObject carFromRight;
    public GameObject carFromLeft;

    Vector3 carRightStartPos;
    Vector3 carLeftStartPos;
	// Use this for initialization
	void Start () {
        carRightStartPos = carFromRight.transform.position;
        carLeftStartPos = carFromLeft.transform.position;
        RespawnRightCar();
        RespawnLeftCar();
	}

    void RespawnRightCar()
    {
        // Stops any running tween before the reset, so one car never has two tweens.
        carFromRight.transform.DOKill();
        carFromRight.transform.position = carRightStartPos;
        // The integer Random.Range excludes its maximum: the duration is 5 to 11 seconds and the
        // delay 0 to 3.
        carFromRight.transform.DOLocalMoveX(-100, Random.Range(5, 12)).SetEase(Ease.Linear).SetDelay(Random.Range(0, 4)).OnComplete(RespawnRightCar);
    }
    void RespawnLeftCar()
    {
        carFromLeft.transform.DOKill();
        carFromLeft.transform.position = carLeftStartPos;
        carFromLeft.transform.DOLocalMoveX(100, Random.Range(5, 12)).SetEase(Ease.Linear).SetDelay(Random.Range(0, 4)).OnComplete(RespawnLeftCar);
    }
}
