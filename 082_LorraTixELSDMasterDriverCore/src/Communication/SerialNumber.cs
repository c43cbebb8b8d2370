using System.Collections.Generic;
using System.Linq;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public class SerialNumber
    {
        private const int ExpectedIndexOfLetter = 7;
        private const int SerialNumberLength = 10;

        private readonly List<int> _serialNumberValues = new List<int>();
        private int _indexOfLetter = -1;
        private string _serialNumber;

        /// <summary>
        /// Values are collected in the order they arrive; on the tenth, the number is resolved, and
        /// the last letter seen marks where the sequence is rotated.
        /// </summary>
        public void AddDataToSerialNumber(int nextValue)
        {
            if (char.IsLetter((char)(nextValue)))
            {
                _indexOfLetter = _serialNumberValues.Count;
            }
            _serialNumberValues.Add(nextValue);
            if (_serialNumberValues.Count == SerialNumberLength)
            {
                ResolveSerialNumber();
            }
        }
        /// <summary>
        /// Every block's first id must be 8 more than the previous, modulo 256, starting from the
        /// status block; 250 must be followed by 2.
        /// </summary>
        public bool IsSerialNumberBlockValid(List<byte[]>[] entireSerialNumberBlock)
        {
            int previousValue = (entireSerialNumberBlock[0][0][0] + 8) % 256;
            bool success = true;
            //the first block is the status block, check with the rest after computing the one inside
            //this is very important for Demo mode because the statusBlock has an ID of 0 and you are overwriting
            //the counter of the SerialNumber, resulting with errors in the computed serial Number
            for (int i = 1; i < entireSerialNumberBlock.Length; i++)
            {
                var block = entireSerialNumberBlock[i];
                int value = block[0][0];
                if (value != previousValue)
                {
                    success = false;
                    break;
                }
                previousValue = (value + 8) % 256;
            }
            return success;
        }

        /// <summary>
        /// Rotates the ten values so the letter lands at index 7; with the letter at 9, two values
        /// move from the front to the back.
        /// </summary>
        private void ResolveSerialNumber()
        {
            // move the indexOfLetter to position ExpectedIndexOfLetter

            while (_indexOfLetter < ExpectedIndexOfLetter)
            {
                // scootch the end onto the front!
                int val = _serialNumberValues[_serialNumberValues.Count - 1];
                _serialNumberValues.RemoveAt(_serialNumberValues.Count - 1);
                _serialNumberValues.Insert(0, val);
                _indexOfLetter++;
            }
            while (_indexOfLetter > ExpectedIndexOfLetter)
            {
                // scootch the front to the end!
                int val = _serialNumberValues[0];
                _serialNumberValues.RemoveAt(0);
                _serialNumberValues.Add(val);
                _indexOfLetter--;
            }
            // Joins the values as characters; Value stays null until ten values arrived.
            _serialNumber = _serialNumberValues.Aggregate("", (current, number) => current + ((char)number).ToString());

        }

        public string Value
        {
            get { return _serialNumber; }
        }
        public bool IsComplete
        {
            get { return Value != null; }
        }
        public override string ToString()
        {
            return Value != null
                ? "Computed: " + _serialNumber
                : "Not computed yet.";
        }
    }
}
