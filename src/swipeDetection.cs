/*
 * Turns touch or left-mouse drags into direction events. A press records the start point, and each
 * frame of movement compares the current point with it. Once either axis passes minDist, one event
 * fires for the dominant axis and the start point moves to the current pointer, so a long drag can
 * fire several swipes. On release it checks once more and raises onNoSwipe unless a left or right
 * swipe fired during that gesture.
 */
using UnityEngine;

public class swipeDetection : MonoBehaviour
{

	public delegate void swipeLeft();
	public delegate void swipeRight();
	public delegate void swipeUp();
	public delegate void swipeDown();
	public delegate void noSwipe();

	public static event swipeLeft onSwipeLeft;
	public static event swipeRight onSwipeRight;
	public static event swipeUp onSwipeUp;
	public static event swipeDown onSwipeDown;
	public static event noSwipe onNoSwipe;


	private Vector2 startPosition;
	private Vector2 endPosition;
	private Vector2 swipeDelta;
	private bool wasSwipe;
	public float minDist;

	void Start () 
	{
		// Stops touches from also producing mouse input, which would send each touch through the
		// mouse branch as well.
		Input.simulateMouseWithTouches = false;
	}
	
	void Update () 
	{
		if (Input.touchCount > 0) 
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began) 
			{
				startPosition = Input.GetTouch (0).position;
			} 
		}
		if (Input.touchCount > 0) 
		{
			if (Input.GetTouch (0).phase == TouchPhase.Ended) 
			{
				endPosition = Input.GetTouch (0).position;
				checkSwipe ();
				if (!wasSwipe) 
				{
					NoSwipe ();
				}
				wasSwipe = false;
			} 
		}
		if (Input.touchCount > 0) 
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved) 
			{
				endPosition = Input.GetTouch (0).position;
				checkSwipe ();
			} 
		}

		//PC mouse code
		if (Input.GetMouseButtonDown (0))
		{
			startPosition = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0))
		{
			endPosition = Input.mousePosition;
			checkSwipe ();
			if (!wasSwipe) 
			{
				NoSwipe ();
			}
			wasSwipe = false;
		}
		if (Input.GetMouseButton(0) == true)
		{
			endPosition = Input.mousePosition;
			checkSwipe ();
		}
	}
		

	void ResetStartPosition()
	{
		if (Input.touchCount > 0) 
		{
			startPosition = Input.GetTouch (0).position;
		} else 
		{
			startPosition = Input.mousePosition;
		}
	}
	void checkSwipe()
	{
		// Delta is start minus end, so a positive x means a leftward move and a positive y a
		// downward one. Example: start (100,200), end (40,190), minDist 50 gives |dx|=60 >
		// |dy|=10, so SwipeLeft fires. Equal magnitudes count as vertical.
		swipeDelta = startPosition - endPosition;
		float deltaXabs = Mathf.Abs(swipeDelta.x);
		float deltaYabs = Mathf.Abs(swipeDelta.y);
		bool isHorizontalGesture = deltaXabs > deltaYabs;
		bool hasReachedMinDist = deltaXabs > minDist || deltaYabs > minDist;
		if (hasReachedMinDist)
		{  
			if (isHorizontalGesture)
			{ 
				if (swipeDelta.x > 0) 
				{
					SwipeLeft ();
					wasSwipe = true;
					// Moving the start point to the current pointer measures the next swipe from
					// here.
					ResetStartPosition();

				}
				else 
				{
					SwipeRight();
					wasSwipe = true;
					ResetStartPosition();
				}
			}
			else
			{
				if (swipeDelta.y > 0)
				{
					SwipeDown ();
					ResetStartPosition();

				} 
				else 
				{
					SwipeUp ();
					ResetStartPosition();

				}
			}


		}
	}

	void SwipeRight()
	{
		// Each raiser skips the call when the event has no subscribers.
		if(onSwipeRight != null)
			onSwipeRight ();
	}

	void SwipeLeft()
	{
		if(onSwipeLeft != null)
			onSwipeLeft ();

	}
	void SwipeUp()
	{
		if(onSwipeUp != null)
			onSwipeUp ();
		
	}
	void SwipeDown()
	{
		if(onSwipeDown != null)
			onSwipeDown ();
		
	}
	void NoSwipe()
	{
		if(onNoSwipe != null)
			onNoSwipe ();
		
	}
}
