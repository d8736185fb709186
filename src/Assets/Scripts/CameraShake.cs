// The camera's shake: the same shake a prize pack does, on the camera's transform.
public class CameraShake : PrizePackShake {
}
