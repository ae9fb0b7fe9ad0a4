// Replacement for the Compressor library's CompressorTree (not its code): a Huffman coder built from
// the character counts of a sample.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Compressor {
	public class CompressorTree {
		class Node {
			public char symbol;
			public int count;
			public Node zero, one;
		}

		private Node root;
		private Dictionary<char, bool[]> codes = new Dictionary<char, bool[]>();

		public void Build(string sample) {
			Dictionary<char, int> counts = new Dictionary<char, int>();
			foreach (char c in sample)
				counts[c] = counts.ContainsKey(c) ? counts[c] + 1 : 1;
			List<Node> nodes = new List<Node>();
			foreach (KeyValuePair<char, int> kv in counts)
				nodes.Add(new Node { symbol = kv.Key, count = kv.Value });
			while (nodes.Count > 1) {
				nodes.Sort((a, b) => a.count.CompareTo(b.count));
				Node parent = new Node { count = nodes[0].count + nodes[1].count, zero = nodes[0], one = nodes[1] };
				nodes.RemoveRange(0, 2);
				nodes.Add(parent);
			}
			root = nodes[0];
			codes.Clear();
			Walk(root, new List<bool>());
		}

		private void Walk(Node node, List<bool> path) {
			if (node.zero == null) {
				codes[node.symbol] = path.Count == 0 ? new[] { false } : path.ToArray();
				return;
			}
			path.Add(false);
			Walk(node.zero, path);
			path[path.Count - 1] = true;
			Walk(node.one, path);
			path.RemoveAt(path.Count - 1);
		}

		public BitArray Encode(string text) {
			List<bool> bits = new List<bool>();
			foreach (char c in text)
				bits.AddRange(codes[c]);
			return new BitArray(bits.ToArray());
		}

		public string Decode(BitArray bits) {
			StringBuilder text = new StringBuilder();
			Node node = root;
			for (int i = 0; i < bits.Length; i++) {
				if (node.zero != null)
					node = bits[i] ? node.one : node.zero;
				if (node.zero == null) {
					text.Append(node.symbol);
					node = root;
				}
			}
			return text.ToString();
		}
	}
}
