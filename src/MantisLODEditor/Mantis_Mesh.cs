/*
 * Holds one mesh's triangle data. The constructor starts it with index -1, no uuid and an
 * out_count of zero.
 */
using UnityEngine;

namespace MantisLODEditor
{
    public class Mantis_Mesh
    {
        public Mesh mesh;
        public int index;
        public string uuid;
        public int[][] origin_triangles;
        public int[] out_triangles;
        public int out_count;

        public Mantis_Mesh()
        {
            index = -1;
            uuid = null;
            out_count = 0;
        }
    }
}
