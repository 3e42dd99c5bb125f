/*
 * Queues broadcast text and scrolls each message, one at a time, from the right side of the screen
 * to the left. OnBroadcastMessage creates the queue and timer on first use and flattens line
 * breaks. Update starts the next message whenever the timer is idle and moves the label left while
 * it runs. The timer's callback removes the finished message and hides the banner, so Update
 * returns false only before the first message or when the queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameBroadcast : MonoBehaviour
{
    public UISprite BackgroundSprite;
    public UILabel messageLabel;

    private TimeDelayer timeDelayer;
    private Queue<string> queueText;
    private float time = 5;
    public float moveSpeed = 120;

    public void OnBroadcastMessage(string text)
    {
        if (queueText == null)
        {
            queueText = new Queue<string>();
            timeDelayer = new TimeDelayer();
        }
        // Each break becomes one space, so "a\r\nb" turns into "a  b" and stays on a single line.
        text = text.Replace("\r", " ");
        text = text.Replace("\n", " ");
        queueText.Enqueue(text);
    }

    public bool Update()
    {
        // No message has arrived yet, so the timer has not been created.
        if (queueText == null)
        {
            return false;
        }

        if (timeDelayer.Update() == false)
        {
            if( queueText.Count==0)
                return false;

            // Peek, not Dequeue: the message stays queued until the timer's callback removes it,
            // which keeps the next message from starting early.
            string text = queueText.Peek();
            
            this.gameObject.SetActive(true);
            BackgroundSprite.gameObject.SetActive(true);
            messageLabel.gameObject.SetActive(true);


            messageLabel.text = text.GetStringFormEmail();
            // Starts just inside the right edge; on a 1280-wide screen that is x = 620.
            messageLabel.transform.localPosition = new Vector3(Screen.width / 2 - 20, 0, 0);

            // The width to cover divided by speed; e.g. a 1280-wide screen and a 400-wide
            // label at 120 give (1280+400)/120 = 14 seconds.
            time = (Screen.width + messageLabel.width) / moveSpeed;

            timeDelayer.Init(time, (objs) =>
            {
                queueText.Dequeue();
                this.gameObject.SetActive(false);
                BackgroundSprite.gameObject.SetActive(false);
                messageLabel.gameObject.SetActive(false);
            }, 1, false, true);
        }
        else
        {
            float x = messageLabel.transform.localPosition.x;
            // At moveSpeed 120 and 60 frames per second, the label moves 2 units left each frame.
            messageLabel.transform.localPosition = new Vector3(x -= moveSpeed * Time.deltaTime, 0, 0);
        }
        return true;
    }
}
