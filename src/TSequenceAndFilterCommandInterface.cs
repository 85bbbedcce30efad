// A sort or filter command the sort/filter panel runs (Execute), undoes (RemoveAt) and clears.
public interface TSequenceAndFilterCommand
{
    void Execute();
    void RemoveAt();
    void Clear();
}
