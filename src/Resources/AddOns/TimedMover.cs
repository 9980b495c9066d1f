/*
 * Repeats a tween sequence on the transform: move to targetPosition, scale to unit size, move
 * back, then restart from the completion handler.
 */
using UnityEngine;

public class TimedMover : MonoBehaviour
{
	public Vector3 targetPosition;
	public float timeToTargetPosition;
	public float timeToWaitBeforeReturn;
	public GoEaseType type;

	Vector3 originalPosition;
	GoTweenFlow singletonFlow;

	void onTweenComplete( string name )
	{
		if( name == "mover" ) {
			singletonFlow.restart( true );
		}
	}
	
	// Use this for initialization
	void Start () {
		// Captured before any tween runs, so the return leg goes back to the placed position.
		originalPosition = transform.localPosition;
		singletonFlow = new GoTweenFlow();
		singletonFlow.insert( 0, new GoTween( transform, timeToTargetPosition, new GoTweenConfig().vector3Prop( "localPosition", targetPosition ).setEaseType( type ) ) );
		
		//scale insert
		singletonFlow.insert( timeToTargetPosition, new GoTween( transform, timeToWaitBeforeReturn / 2, new GoTweenConfig().vector3Prop( "localScale", new Vector3( 1f, 1f, 1f ) ).setEaseType( type ) ) );
		
		// The return starts halfway through the wait and lasts as long as the outbound move; with
		// 2 s out and a 1 s wait, it runs from 2.5 s to 4.5 s.
		singletonFlow.insert( timeToTargetPosition + timeToWaitBeforeReturn / 2, new GoTween( transform, timeToTargetPosition, new GoTweenConfig().vector3Prop( "localPosition", originalPosition ).setEaseType( type ) ) );
		
		singletonFlow.setOnCompleteHandler( c => onTweenComplete( "mover" ) );

		singletonFlow.playForward();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
