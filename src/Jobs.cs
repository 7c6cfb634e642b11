/*
 * Serializes a list of Job as a 4-byte element count followed by each job, and decodes it by
 * reading the count and then that many jobs.
 */
namespace Ixvera.IFace.Auditi {
public static class JobsMarshaller {
    public static int SizeOf(System.Collections.Generic.List<Job> value) {
        // Four bytes for the count plus each job's own size; two jobs give 4 + size(job1) +
        // size(job2).
        int size = sizeof (int);
        foreach (var item in value) {
            size += JobMarshaller.SizeOf(item);
        }
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, System.Collections.Generic.List<Job> jobs, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        // The count and the items are taken from the same copy.
        var thisCopy = new System.Collections.Generic.List<Job>(jobs);
        int size = thisCopy.Count;
        toSend.Write (size);
        foreach (var item in thisCopy) {
            JobMarshaller.Encode(toSend, item, ch, brokers);
        }
    }

    public static System.Collections.Generic.List<Job> Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        int size = data.ReadInt32 ();
        // A negative count throws InvalidDataException; zero returns an empty list.
        if (size < 0) {
            throw new System.IO.InvalidDataException("Negative element count: " + size);
        }
        var jobs = new System.Collections.Generic.List<Job>();

        for (int i = 0; i < size; ++i) {
            jobs.Add (JobMarshaller.Decode(data, ch, brokers));
        }

        return jobs;
    }
}
}
