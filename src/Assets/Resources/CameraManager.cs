/*
 * Moves the main camera through an ordered list of nodes, one step per Update call. Each node
 * chooses how the camera moves (follow a position, look at a point, do both, or orbit) and when to
 * advance (distance, countdown, or what the view ray hits). A node's begin callback fires on its
 * first Update. Ground avoidance is shared across nodes. When a downward ray finds non-Water
 * ground within 1.5 units, follow heights rise by an extra value that decays from 5 to 0. Nodes
 * are changed in place, so their timers and counters carry over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager
{
	public List<CameraNode> listNodes;
	/// <summary>
	/// GetNode indexes the list directly, so this must point inside it; GotoNode and GotoLastNode
	/// set it as given.
	/// </summary>
	public int index;
	public Camera camera;
	public bool isUsingPhysicsTemporarily;
	/// <summary>
	/// Smoothed yaw used to place the camera behind its target; it persists from one node to the
	/// next.
	/// </summary>
	private Quaternion lockedRotation = Quaternion.Euler (new Vector3 (0,0,0));

	private float groundAvoidenceHeight;
	private bool isAvoidingGroundCollision;

	public int countCollisionsAtPresent;

	public CameraManager ()
	{
		index = 0;
		listNodes = new List<CameraNode> ();
		camera = Camera.main;
		isAvoidingGroundCollision = false;
		groundAvoidenceHeight = 0;
	}

	public CameraNode GetNode ()
	{
		return listNodes [index];
	}

	public void NextNode ()
	{
		// Stops at the last node, which then stays active once reached.
		if (index < listNodes.Count - 1) {
			index++;
		}
	}

	public void GotoNode (int i)
	{
		index = i;
	}

	public void GotoLastNode ()
	{
		index = listNodes.Count - 1;
	}

	public void AddNode (CameraNode node)
	{
		listNodes.Add (node);
	}

	public void Clear ()
	{
		listNodes.Clear ();
		index = 0;
	}

	protected Action<CameraNode> _onNodeBegin;

	public void setOnNodeBegin (Action<CameraNode> onNodeBegin)
	{
		_onNodeBegin = onNodeBegin;
	}

	public void Update (float delta)
	{
		bool shouldNext = false;

		if (listNodes.Count == 0) {
			return;
		}
			
		CameraNode node = GetNode ();

		Vector3 targetPosition = Vector3.zero;

		// hasBegan stays set on the node, so returning to it with GotoNode does not fire the
		// callback again.
		if (!node.hasBegan) {
			node.hasBegan = true;
			if (_onNodeBegin != null) {
				_onNodeBegin (node);
			}
		}

		float targetRotation;
		float currentRotation = camera.transform.eulerAngles.y;
		float targetHeight;
		float currentHeight = camera.transform.position.y;
		Quaternion currentRotationYAngle;

		// lerp in effect variables
		if (node.cameraTempHeight > 0) {
			// The temporary extra height and distance shrink by 2 units per second down to zero;
			// for example, 1.0 is gone after half a second.
			node.cameraTempHeight -= Time.deltaTime * 2;
			if (node.cameraTempHeight < 0) {
				node.cameraTempHeight = 0;
			}
		}
		if (node.cameraTempDistance > 0) {
			node.cameraTempDistance -= Time.deltaTime * 2;
			if (node.cameraTempDistance < 0) {
				node.cameraTempDistance = 0;
			}
		}

		// set the position
		switch (node.type) {
		case CameraNode.CameraNodeType.TargetPosition:
			{
				// position
				targetRotation = node.targetPosition.eulerAngles.y;

				if (isAvoidingGroundCollision) {
					targetHeight = node.targetPosition.position.y + node.cameraHeight + groundAvoidenceHeight;
				} else
				{
					targetHeight = node.targetPosition.position.y + node.cameraHeight;
				}

				currentRotation = Mathf.LerpAngle (currentRotation, targetRotation, node.cameraRotationDamping * delta);
				currentHeight = Mathf.Lerp (currentHeight, targetHeight, node.cameraHeightDamping * delta);

				currentRotationYAngle = Quaternion.Euler (0, currentRotation, 0);

				// Places the camera cameraDistance behind the target along the smoothed yaw, then
				// overwrites y with the separately damped height.
				targetPosition = Vector3.Lerp (camera.transform.position, node.targetPosition.position - currentRotationYAngle * Vector3.forward * node.cameraDistance, node.speedPosition * delta);

				targetPosition.y = currentHeight;

				Camera.main.transform.position = targetPosition;
			}
			break;
		case CameraNode.CameraNodeType.TargetLookAt:
			{
				Quaternion targetRotationQ = Quaternion.LookRotation (node.targetLookAt.position + node.targetLookAtOffset - camera.transform.position);

				camera.transform.rotation = Quaternion.Slerp (camera.transform.rotation, targetRotationQ, delta * node.speedLookAt);
			}
			break;
		case CameraNode.CameraNodeType.TargetPositionAndLookAt:
			{
				// position
				targetRotation = node.targetPosition.eulerAngles.y;

				// clamp to stay above ground
				if (isAvoidingGroundCollision) {
					targetHeight = node.targetPosition.position.y + node.cameraHeight + groundAvoidenceHeight + node.cameraTempHeight;
					// Damping doubles while avoiding the ground, so the camera climbs away faster.
					currentHeight = Mathf.Lerp (currentHeight, targetHeight, node.cameraHeightDamping * delta * 2);
				} else
				{
					targetHeight = node.targetPosition.position.y + node.cameraHeight + node.cameraTempHeight;
					currentHeight = Mathf.Lerp (currentHeight, targetHeight, node.cameraHeightDamping * delta);
				}

				currentRotation = Mathf.LerpAngle (currentRotation, targetRotation, node.cameraRotationDamping * delta);

				currentRotationYAngle = Quaternion.Euler (0, currentRotation, 0);

				if (!node.cameraAirLock) {
					// Outside air lock the yaw catches up with factor delta*30, almost at once; in
					// air lock, factor delta*1 makes it trail.
					lockedRotation = Quaternion.Lerp (lockedRotation, currentRotationYAngle, delta * 30f);

					targetPosition = Vector3.Lerp (camera.transform.position, node.targetPosition.position - lockedRotation * Vector3.forward * (node.cameraDistance + node.cameraTempDistance), node.speedPosition * delta);
				} else {
					lockedRotation = Quaternion.Lerp (lockedRotation, currentRotationYAngle, delta * 1f);

					targetPosition = Vector3.Lerp (camera.transform.position, node.targetPosition.position - lockedRotation * Vector3.forward * (node.cameraDistance + node.cameraTempDistance), node.speedPosition * delta);
				}

				RaycastHit hit;
				if (node.cameraTargetVisibilityCheck) {
					Ray ray = new Ray (node.targetPosition.position, Camera.main.transform.position - node.targetPosition.position);
					Vector3 fwd = node.targetPosition.position - Camera.main.transform.position;
					// Casts from the camera toward the target. If the first hit is not tagged
					// Player or Transport, distance and height each grow by 0.01 per frame,
					// pulling the camera back.
					if (Physics.Raycast (Camera.main.transform.position, fwd, out hit, 1000)) {
						if (hit.collider.tag != "Player" && hit.collider.tag != "Transport") {
							// Growth continues while either value is at most 100.
							if (node.cameraDistance <= 100f || node.cameraHeight <= 100f) {
								node.cameraDistance += 0.01f;
								node.cameraHeight += 0.01f;
							}
						}
					}
				}

				if (node.shouldClampX) {
					if (targetPosition.x <= node.xClampMin) {
						targetPosition.x = node.xClampMin;
					}
					if (targetPosition.x >= node.xClampMax) {
						targetPosition.x = node.xClampMax;
					}
				}

				// height damping
				targetPosition.y = currentHeight;
				// The offset is added after the x clamp, so it can move the final position past
				// the clamp limits.
				camera.transform.position = targetPosition + node.cameraOffset;

				// rotation
				Quaternion targetRotationQ = Quaternion.LookRotation (node.targetLookAt.position + node.targetLookAtOffset - camera.transform.position);

				camera.transform.rotation = Quaternion.Slerp (camera.transform.rotation, targetRotationQ, delta * node.speedLookAt);
			}
			break;
		case CameraNode.CameraNodeType.OrbitHorizontal:
			{
				// Orbit angles accumulate per second, and the distance changes after the position
				// is computed, so the new distance shows from the next frame.
				node.orbitX += Time.deltaTime * node.orbitXSpeed;
				node.orbitY += Time.deltaTime * node.orbitYSpeed;

				Quaternion rotation = Quaternion.Euler (node.orbitY, node.orbitX, 0);

				Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -node.orbitDistance) + node.targetPosition.position;

				node.orbitDistance += (node.orbitDistanceSpeed * Time.deltaTime);

				camera.transform.rotation = rotation;
				camera.transform.position = position;
			}

			break;
		}

		// check if the camera is about to hit the ground
		if (!isAvoidingGroundCollision) {
			RaycastHit hitGround;
			// A missed ray or a hit named Water leaves avoidance off. Once it is on, no ray is
			// cast until the extra height reaches zero.
			if (Physics.Raycast (camera.transform.position, -camera.transform.up, out hitGround) && hitGround.distance < 1.5f) {
				if (hitGround.collider.name != "Water") {
					isAvoidingGroundCollision = true;
					groundAvoidenceHeight = 5;
				}
			}
		} else {
			if (groundAvoidenceHeight > 0) {
				// Falls by 1 per second, so starting from 5 it lasts about five seconds.
				groundAvoidenceHeight -= Time.deltaTime;
			} else {
				isAvoidingGroundCollision = false;
			}
		}

		// what conditions should we move to the next node?
		switch (node.mode) {
		case CameraNode.IterateMode.Proximity:
			if (Vector3.Distance (camera.transform.position, node.targetPosition.position) < node.proximityThreasholdForPosition) {
				shouldNext = true;
			}
			break;
		case CameraNode.IterateMode.Timed:
			// The node's time is used up, so a Timed node that is revisited advances on its first
			// frame unless its time is reset.
			node.time -= Time.deltaTime;
			if (node.time < 0) {
				shouldNext = true;
			}
			break;
		case CameraNode.IterateMode.LookingAt:
			{
				RaycastHit hit;
				// Advances only if the forward ray hits something within the threshold of the
				// look-at target; a miss never advances.
				if (Physics.Raycast (camera.transform.position, camera.transform.forward, out hit)) {
					float dist = Vector3.Distance (hit.point, node.targetLookAt.position);
					if (dist < node.proximityThreasholdForPosition) {
						shouldNext = true;
					}
				}
			}
			break;
		}

		if (shouldNext) {
			NextNode ();
		}
	}
}
