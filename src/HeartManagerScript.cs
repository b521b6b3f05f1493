/*
 * Keeps a life count that refills over time. Losing a life from full records a timestamp. While
 * below the maximum, each frame counts the whole 20-minute intervals since that timestamp,
 * restores that many lives up to the cap, and moves the timestamp forward by the credited
 * intervals. It also publishes the countdown to the next life in the static newLifeIn. The count
 * and the timestamp (a string of DateTime.ToBinary) are mirrored into GameDataScript.gameData and
 * saved. Start reloads them at startup and again whenever the shop raises onRestoreHeart.
 */
using System;
using UnityEngine;



public class HeartManagerScript : MonoBehaviour
{
    //this maanges the generation and destruction of hearts
    public static TimeSpan newLifeIn;

    public const int MAX_LIFES = 5;

    /// <summary>
    /// Length of one refill period; all the refill arithmetic in Update divides or multiplies
    /// seconds of this span.
    /// </summary>
    private static TimeSpan newLifeInterval = new TimeSpan(0, 20, 0);
    
    /// <summary>
    /// Working count kept in memory; it reads as full until Start loads the saved value.
    /// </summary>
    private int lifesLeft = MAX_LIFES;

    private DateTime lastRefillTimeStamp;

    private static TimeSpan timeToNextRefill;

    private DateTime lostLifeTimeStamp;

    private int amountOfIntervalsPassed = 0;

    

    public void OnEnable()
    {
        
        GameplayMasterScript.onLoseLife += lostLife;
        // Start doubles as the restore handler, so a restore simply reloads the count and the
        // timestamp from gameData.
        ShopScript.onRestoreHeart += Start;

    }

    public void OnDisable()
    {
        GameplayMasterScript.onLoseLife -= lostLife;
        ShopScript.onRestoreHeart -= Start;
    }



    private void Start()
    {
        
        
       

        if (GameDataScript.gameData.lifesLeft < MAX_LIFES)
        {
            lifesLeft = GameDataScript.gameData.lifesLeft;
          
            // Reverses the format written by lostLife and OnApplicationQuit: the ToBinary value is
            // stored as a decimal string, parsed back to a long, then turned into a DateTime.
            lostLifeTimeStamp = DateTime.FromBinary(Convert.ToInt64(GameDataScript.gameData.loseLifeTimeStamp));

            Debug.Log("loaded time");
            
        }
        else //if they already have all the lives
        {
            lifesLeft = MAX_LIFES;
        }


        Debug.Log(GameDataScript.gameData.lifesLeft);


    }


    // Update is called once per frame
    private void Update()
    {
        
        //code to run if they only have 1,2,3 or 4 lives
        if (lifesLeft < MAX_LIFES)
        {
            
            //code that runs to calculate how many mintes have passed and how many lives they should get based on that
            TimeSpan spentTime = DateTime.Now - lostLifeTimeStamp;

            try
            {
                
                // Example: 45 minutes spent is 2700 s / 1200 s = 2.25, floored to 2 whole
                // intervals.
                double numberOfPassedIntervals_decim = Math.Floor(spentTime.TotalSeconds / newLifeInterval.TotalSeconds);
                

                // A very large span, such as one measured from a never-set timestamp, overflows
                // Int32 here and lands in the catch, which restores full lives.
                amountOfIntervalsPassed = Convert.ToInt32(numberOfPassedIntervals_decim);

                //code to run if they go back in the game (when they are missing more than one life)
                int amountOfLivesMissing = MAX_LIFES - getAmountOfLives();

                //If lives are missing, work out how long till the next one toggles
                double secondsToFullLives = (newLifeInterval.TotalSeconds * (amountOfLivesMissing + amountOfIntervalsPassed) - spentTime.TotalSeconds);
                // Example: 3 lives and 25 minutes (1500 s) spent gives 1 interval, 4 lives and 1
                // missing; to full is 1200*2-1500 = 900 s, and the next life is 900-0 = 900 s,
                // shown as 15:00.
                double secondsToNextLife = secondsToFullLives - newLifeInterval.TotalSeconds * (amountOfLivesMissing - 1);


                int timeRemaining = Convert.ToInt32(secondsToNextLife);
                // The TimeSpan constructor normalises whole seconds into minutes and seconds for
                // the timer display.
                newLifeIn = new TimeSpan(0, 0, timeRemaining);
            }
            catch (OverflowException e)
            {

                //if they already have all the lives
                lifesLeft = MAX_LIFES;

            }


            //If the number of passed intervals exceed the amount the player is allowed to have
            //Reset to Max.          
            if ((amountOfIntervalsPassed + lifesLeft) >= MAX_LIFES)
            {
                lifesLeft = MAX_LIFES;
            }


            // The lives that came back are counted in and the timestamp moves on by their
            // intervals, so a later Start does not credit them again.
            lifesLeft = getAmountOfLives();
            // Example: after 25 minutes one interval is credited, so the stamp moves 20 minutes
            // forward and the 5 leftover minutes count toward the next life.
            if (amountOfIntervalsPassed > 0)
            {
                lostLifeTimeStamp = lostLifeTimeStamp.AddTicks(newLifeInterval.Ticks * amountOfIntervalsPassed);
                GameDataScript.gameData.loseLifeTimeStamp = lostLifeTimeStamp.ToBinary().ToString();
            }
            GameDataScript.gameData.lifesLeft = lifesLeft;
        }

    }



    /// <summary>
    /// ContextMenu lets this be fired from the Inspector. The post-decrement compares the old count
    /// before lowering it, so only a loss from full starts a new timer; later losses keep the
    /// running one.
    /// </summary>
    [ContextMenu("Lose Life")]
    private void lostLife()
    {


        //If they just lost a life at full health
        if (lifesLeft-- == MAX_LIFES)
        {
         
            //if they hadn't lost a life yet
            lostLifeTimeStamp = DateTime.Now;
            lastRefillTimeStamp = lostLifeTimeStamp;

            // Stored at once so a reload after quitting resumes the same countdown.
            GameDataScript.gameData.loseLifeTimeStamp = lostLifeTimeStamp.ToBinary().ToString();

            // Save data into the player database       
        }

        GameDataScript.gameData.lifesLeft = lifesLeft;
        GameDataEditor.GDEDataManager.Save();

    }


    /// <summary>
    /// Does not change lifesLeft; it writes the uncredited count to gameData, saving only when
    /// already full, and returns the capped sum, e.g. 3 + 4 intervals gives 5.
    /// </summary>
    private int getAmountOfLives()
    {
        if (lifesLeft == MAX_LIFES)
        {
            GameDataScript.gameData.lifesLeft = lifesLeft;
            GameDataEditor.GDEDataManager.Save();
        }

        GameDataScript.gameData.lifesLeft = lifesLeft;
        

        return Mathf.Min(lifesLeft + amountOfIntervalsPassed, MAX_LIFES);


    }

    private void OnApplicationQuit() {

        GameDataScript.gameData.lifesLeft = lifesLeft;
        // When full, this timestamp is ignored on the next run, since Start only reads it below
        // MAX_LIFES.
        GameDataScript.gameData.loseLifeTimeStamp = lostLifeTimeStamp.ToBinary().ToString();

        GameDataEditor.GDEDataManager.Save();


    }

}
