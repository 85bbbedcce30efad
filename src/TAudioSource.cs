// How many times the audio manager plays a sound for a kind of source.
public enum TAudioSource
{
    CLICK = 1,  // a button click plays once
}
