using System;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// One parsed word of a search text: its kind, its text and where it stands in the text
    /// (Pos[0] start index, Pos[1] end index, as SyntaxContainer.addSyntaxObject is given them).
    /// </summary>
    public class SyntaxObject
    {
        private readonly SyntaxObjectType mType;
        private readonly string mBody;
        private readonly int[] mPos = new int[2];

        public SyntaxObject(SyntaxObjectType type, string body, int startPos, int endPos)
        {
            mType = type;
            mBody = body;
            mPos[0] = startPos;
            mPos[1] = endPos;
        }

        public SyntaxObjectType Type
        {
            get { return mType; }
        }

        public string Body
        {
            get { return mBody; }
        }

        public int[] Pos
        {
            get { return mPos; }
        }

        public override string ToString()
        {
            return String.Format("body = '{0}' , startPos = {1} , endPos = {2}, type = {3}", mBody, mPos[0], mPos[1], mType);
        }
    }
}
