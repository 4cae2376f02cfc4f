namespace Com.Privefen.indiegamedev {
	/// <summary>
	/// The aspect AdjustCameraRatio keeps. The fields are floats so that width / height keeps its
	/// fraction.
	/// </summary>
	[System.Serializable]
	public struct TargetScreenSize {
		public float width;
		public float height;
	}
}
