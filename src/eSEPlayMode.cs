// How a sound-effect group picks its next clip: in order, cycling, or at random.
public enum eSEPlayMode
{
    SEQUENCE = 0,
    RANDOM,
}
