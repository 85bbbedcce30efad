// One way of sorting the member list; calls back when sorted.
using System.Collections.Generic;

public interface TSequenceStrategy
{
    void Sort(List<TPlayerData.TMember> iMemberList, System.Action iCallback);
}
