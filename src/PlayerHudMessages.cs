/*
 * Shows each message the Game sends in a HUD text and clears it after one second with no newer
 * message. mT is the time left, shared by OnMessage and the Timeout coroutine. A message that
 * arrives while mT is positive only resets it, so a single coroutine does the countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHudMessages : MonoBehaviour
{
    private const float kTime = 1.0f;

    private float mT;
    private Text  mMessageText;

    private void Awake()
    {
        mMessageText = transform.FindChild("Canvas/Messages").GetComponent<Text>();
        mMessageText.text = string.Empty;

        var game = FindObjectOfType<Game>();
        game.HandleMessage += OnMessage;
    }

    private void Start()
    {
        Game.sInstance.HandleGateMiss += OnGateMiss;
    }

    private void OnGateMiss()
    {
        mMessageText.color = PlayerHud.sGateMissColor;
    }

    private void OnMessage(string inText)
    {
        mMessageText.text = inText;

        if (mT > 0.0f)
        {
            mT = kTime;
        }
        else
        {
            mT = kTime;
            StartCoroutine(Timeout());
        }
    }

    private IEnumerator Timeout()
    {
        while (mT > 0.0f)
        {
            mT -= Time.deltaTime;
            yield return null;
        }

        mT = 0.0f;
        mMessageText.text = string.Empty;
    }
}
