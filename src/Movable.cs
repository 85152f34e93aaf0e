public class Movable {

    //true while the player moves an object; aiming and throwing the lantern wait for it
    public static bool isMovingObject;
}
