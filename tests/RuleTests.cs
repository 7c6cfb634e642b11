/*
 * Tests the checks that the calls rest on: list decoders refuse a negative element count, the
 * PossibleValues encoder refuses null lists, and each stub type meets an unknown function id with
 * a fatal error. The marshaller tests call Encode and Decode directly with null as their last two
 * arguments, so they need no server. The stub test connects through brokers to get real stubs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixvera.IFace.Auditi;
using Ixvera.Proglibs.Ipc2;
using Xunit;

namespace Auditi.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests : ServerTest
    {
        [Fact]
        public void ListDecoders_RefuseNegativeElementCount()
        {
            var decoders = new List<Func<BinaryReader, object>> {
                data => JobsMarshaller.Decode(data, null, null),
                data => ChangedItemsMarshaller.Decode(data, null, null),
                data => SettingItemsMarshaller.Decode(data, null, null),
                data => SettingKeysMarshaller.Decode(data, null, null),
                data => SettingValuesMarshaller.Decode(data, null, null),
                data => SettingValuesListMarshaller.Decode(data, null, null) };
            foreach (var decode in decoders)
            {
                // The stream holds only the four bytes of -1, read as the count. A decoder that
                // tried to read elements would hit the end of the stream instead, so this
                // InvalidDataException shows the count itself is refused.
                Assert.Throws<InvalidDataException>(() => decode(new BinaryReader(new MemoryStream(BitConverter.GetBytes(-1)))));
            }
        }

        [Fact]
        public void PossibleValuesEncode_RefusesNullLists()
        {
            var writer = new BinaryWriter(new MemoryStream());
            // The message must name the null member, and SubKeys and Values are checked one at a
            // time.
            var error = Assert.Throws<InvalidOperationException>(() => PossibleValuesMarshaller.Encode(writer, new PossibleValues { SubKeys = null }, null, null));
            Assert.Contains("'item.SubKeys'", error.Message);
            error = Assert.Throws<InvalidOperationException>(() => PossibleValuesMarshaller.Encode(writer, new PossibleValues { Values = null }, null, null));
            Assert.Contains("'item.Values'", error.Message);
        }

        [Fact]
        public void Stubs_MeetUnsupportedFunctionIdWithFatal()
        {
            RecordingBroker brokers = ConnectUsingBrokers();
            mClient.RegisterClient("stubs");
            mClient.GetSettingsServer("stubs");
            // The root service stub, the session wrapper and the settings stub.
            Assert.Equal(3, brokers.Stubs.Count);
            foreach (IStub stub in brokers.Stubs)
            {
                // A call is a module id byte and then a function id int, so 5 bytes. Position is
                // reset so that Receive reads from the start, and function id 99 must reach the
                // fatal path.
                ByteStream call = brokers.Server.Allocate(5);
                call.Writer.Write((byte)0);
                call.Writer.Write(99);
                call.Reader.BaseStream.Position = 0;
                var error = Assert.Throws<InvalidOperationException>(() => stub.Receive(call, brokers.Server));
                Assert.Contains("Unsupported method: 99", error.Message);
            }
        }
    }
}
