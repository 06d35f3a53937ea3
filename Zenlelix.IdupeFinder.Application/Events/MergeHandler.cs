/*
 * Two process-wide static delegate slots carry merge requests to whichever handler is assigned,
 * either for one duplicate pair or for a list of pairs, and each returns that handler's bool
 * answer.
 */
using System.Collections.Generic;

using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Application.Events
{
    public sealed class MergeHandler
    {
        public delegate bool MergeSingleDuplicateEventHandler(object sender, IDuplicatePair duplicatePair);
        public static MergeSingleDuplicateEventHandler MergeSingleDuplicateEvent;

        public delegate bool MergeMultipleDuplicateEventHandler(object sender, List<IDuplicatePair> duplicatePair);
        public static MergeMultipleDuplicateEventHandler MergeMultipleDuplicateEvent;
    }
}
