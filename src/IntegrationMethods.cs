using UnityEngine;

public class IntegrationMethods {

    //one backward euler step under gravity: the new velocity first, then the position moved by it
    public static void BackwardEuler(float h, Vector3 currentPosition, Vector3 currentVelocity, out Vector3 newPosition, out Vector3 newVelocity) {
        newVelocity = currentVelocity + Physics.gravity * h;
        newPosition = currentPosition + newVelocity * h;
    }
}
