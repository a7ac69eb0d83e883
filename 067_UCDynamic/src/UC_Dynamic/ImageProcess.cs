/*
 * Compares two bitmaps by matching local image features with OpenCV. MatchPicBySift finds SIFT
 * keypoints in both images, keeps the matches that pass a ratio test, estimates a RANSAC
 * homography and returns a picture of the matches drawn side by side. MatchPicBySurf and
 * MatchPicByOrb run the same SURF and FLANN steps: they keep matches close to the smallest
 * distance, log how many were kept, and return whether more than 2000 pairs reached the homography
 * step. Each path turns keypoint coordinates into double-precision points through Point2fToPoint2d
 * before calling FindHomography.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using OpenCvSharp.XFeatures2D;
using System;
using System.Collections.Generic;
using System.Linq;
using static DataCenter;

namespace UC_Dynamic
{
    /// <summary>
    /// Holds one static and two instance matching methods; the instance methods read no fields, so
    /// any instance gives the same result.
    /// </summary>
    class ImageProcess
    {
        /// <summary>
        /// Returns a drawing of the matches, not a yes/no answer, so the caller has to inspect the
        /// picture itself.
        /// </summary>
        public static System.Drawing.Bitmap MatchPicBySift(System.Drawing.Bitmap imgSrc, System.Drawing.Bitmap imgSub)
        {
            using (Mat matSrc = OpenCvSharp.Extensions.BitmapConverter.ToMat(imgSrc))
            using (Mat matSub = OpenCvSharp.Extensions.BitmapConverter.ToMat(imgSub))
            using (Mat descriptors1 = new Mat())
            using (Mat descriptors2 = new Mat())
            {
                // 初期化
                KeyPoint[] keypoints1, keypoints2;
                // 特徴的な点を算出
                using (SIFT feature = SIFT.Create())
                {
                    // Row i of descriptors1 describes keypoints1[i]; that is why QueryIdx below
                    // indexes keypoints1 and TrainIdx indexes keypoints2.
                    feature.DetectAndCompute(matSrc, null, out keypoints1, descriptors1);
                    feature.DetectAndCompute(matSub, null, out keypoints2, descriptors2);
                }

                // L2 distance suits SIFT's float descriptors; cross-check is off so KnnMatch can
                // return the two nearest neighbours for each source descriptor.
                using (BFMatcher matcher = new BFMatcher(NormTypes.L2, false))
                {
                    // 特徴量マッチング
                    DMatch[][] knnDMatches = matcher.KnnMatch(descriptors1, descriptors2, 2);

                    List<Point2f> scene_corners, obj_corners;
                        scene_corners = new List<Point2f>();
                        obj_corners = new List<Point2f>();
                    List<DMatch> goodMatchesList;
                        goodMatchesList = new List<DMatch>();
                    for (int i = 0; i < knnDMatches.Length; i++)
                    {
                        DMatch[] knnDMatchArray = knnDMatches[i];
                        // Ratio test: the best match is kept only if it is clearly closer than the
                        // second best, e.g. distances 100 and 250 pass (100 < 125) while 100 and
                        // 180 fail (100 > 90). Entries with a single neighbour are skipped.
                        if (knnDMatchArray.Length > 1 && knnDMatchArray[0].Distance < 0.5 * knnDMatchArray[1].Distance)
                        {
                            scene_corners.Add(keypoints1[knnDMatchArray[0].QueryIdx].Pt);
                            obj_corners.Add(keypoints2[knnDMatchArray[0].TrainIdx].Pt);
                            goodMatchesList.Add(knnDMatchArray[0]);
                            // Prints the source-image coordinates of each kept match to the
                            // console.
                            Console.WriteLine($"{keypoints1[knnDMatchArray[0].QueryIdx].Pt.X}, {keypoints1[knnDMatchArray[0].QueryIdx].Pt.Y}");
                        }
                    }

                    var newMat = new Mat();
                    var Points2d = scene_corners.ConvertAll(new Converter<Point2f, Point2d>(Point2fToPoint2d));
                    var goodPoints2d = obj_corners.ConvertAll(new Converter<Point2f, Point2d>(Point2fToPoint2d));
                    var mask = new Mat();
                    // With no kept pairs, FindHomography is skipped and mask stays empty with zero
                    // rows, which sends control to the unmasked drawing below.
                    if (Points2d.Count > 0 && goodPoints2d.Count > 0)
                        Cv2.FindHomography(Points2d, goodPoints2d, HomographyMethods.Ransac, mask: mask);

                    // The mask holds one row per pair given to FindHomography. Above 10 rows, its
                    // inlier flags decide which matches are drawn; because the point lists and
                    // goodMatchesList are filled in the same iteration, flag k belongs to
                    // goodMatchesList[k].
                    if (mask.Rows > 10)
                    {
                        byte[] matArray = new byte[mask.Rows * mask.Cols];
                        mask.GetArray(0, 0, matArray);
                        // NotDrawSinglePoints hides keypoints that have no drawn match, so only
                        // the connecting lines and their end points appear.
                        Cv2.DrawMatches(matSrc, keypoints1, matSub, keypoints2, goodMatchesList, newMat, matchesMask: matArray, flags: DrawMatchesFlags.NotDrawSinglePoints);
                    }
                    else
                        Cv2.DrawMatches(matSrc, keypoints1, matSub, keypoints2, goodMatchesList, newMat, matchesMask: null, flags: DrawMatchesFlags.NotDrawSinglePoints);
                    // The drawn image has the source on the left and the sub image on the right.
                    return OpenCvSharp.Extensions.BitmapConverter.ToBitmap(newMat);
                }                
            }
        }

        /// <summary>
        /// threshold is SURF's Hessian threshold: higher values give fewer, stronger keypoints.
        /// </summary>
        public bool MatchPicBySurf(System.Drawing.Bitmap imgSrc, System.Drawing.Bitmap imgSub, double threshold = 400)
        {
            using (Mat matSrc = BitmapConverter.ToMat(imgSrc))
            using (Mat matSub = BitmapConverter.ToMat(imgSub))
            using (Mat descriptors_1 = new Mat())
            using (Mat descriptors_2 = new Mat())
            {
                KeyPoint[] keypoints_1, keypoints_2;
                // Arguments: 4 octaves, 3 layers per octave, extended 128-value descriptors, and
                // upright mode, which skips orientation so features are not rotation invariant.
                using (SURF surf = SURF.Create(threshold, 4, 3, true, true))
                {
                    surf.DetectAndCompute(matSrc, null, out keypoints_1, descriptors_1);
                    surf.DetectAndCompute(matSub, null, out keypoints_2, descriptors_2);

                }
                    
                using (FlannBasedMatcher matcher = new FlannBasedMatcher())
                {
                    // Match returns one best match per source descriptor, so matches has
                    // descriptors_1.Rows entries, which both loops below rely on.
                    var matches = matcher.Match(descriptors_1, descriptors_2);

                    // After the loop, max_dist holds the smallest distance seen (capped at 1000)
                    // and min_dist the largest (at least 0); only max_dist is used afterwards.
                    double max_dist = 1000;
                    double min_dist = 0;
                    //进行2次筛选获得优质点
                    for (int i = 0; i < descriptors_1.Rows; i++)
                    {
                        double dist = matches[i].Distance;
                        if (dist > min_dist)
                        {
                            min_dist = dist;
                        }

                        if (dist < max_dist)
                        {
                            max_dist = dist;

                        }
                    }

                    List<Point2f> scene_corners, obj_corners;
                    scene_corners = new List<Point2f>();
                    obj_corners = new List<Point2f>();

                    List<DMatch> goodMatchesList;
                    goodMatchesList = new List<DMatch>();
                    for (int i = 0; i < descriptors_1.Rows; i++)
                    {
                        double dist = matches[i].Distance;
                        // Cutoff is twice the smallest distance but never below 0.02, e.g. a
                        // smallest distance of 0.05 keeps matches under 0.1, while 0.005 keeps
                        // those under 0.02.
                        if (dist < Math.Max(max_dist * 2, 0.02))
                        {
                            scene_corners.Add(keypoints_1[matches[i].QueryIdx].Pt);
                            obj_corners.Add(keypoints_2[matches[i].TrainIdx].Pt);
                            goodMatchesList.Add(matches[i]);
                        }
                    }

                    var newMat = new Mat();
                    var Points2d = scene_corners.ConvertAll(new Converter<Point2f, Point2d>(Point2fToPoint2d));
                    var goodPoints2d = obj_corners.ConvertAll(new Converter<Point2f, Point2d>(Point2fToPoint2d));
                    var mask = new Mat();
                    if (Points2d.Count > 0 && goodPoints2d.Count > 0)
                        Cv2.FindHomography(Points2d, goodPoints2d, HomographyMethods.Ransac, mask: mask);
                    // Logs how many matches passed the distance filter.
                    SIF_MainEntry.WriteLog("goodMatches : " + goodMatchesList.Count());

                    // mask.Rows equals the number of pairs given to FindHomography, not the inlier
                    // count, so the result is true only when more than 2000 matches passed the
                    // filter; with none it is 0 and the result is false.
                    if (mask.Rows > 2000)
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
        }


        /// <summary>
        /// Runs the same steps as MatchPicBySurf with the same SURF settings, so for equal inputs
        /// the two give the same result.
        /// </summary>
        public bool MatchPicByOrb(System.Drawing.Bitmap imgSrc, System.Drawing.Bitmap imgSub, double threshold = 400)
        {
            using (Mat matSrc = BitmapConverter.ToMat(imgSrc))
            using (Mat matSub = BitmapConverter.ToMat(imgSub))
            using (Mat descriptors_1 = new Mat())
            using (Mat descriptors_2 = new Mat())
            {
                KeyPoint[] keypoints_1, keypoints_2;

                using (SURF surf = SURF.Create(threshold, 4, 3, true, true))
                {
                    surf.DetectAndCompute(matSrc, null, out keypoints_1, descriptors_1);
                    surf.DetectAndCompute(matSub, null, out keypoints_2, descriptors_2);

                }
                using (FlannBasedMatcher matcher = new FlannBasedMatcher())
                {
                    var matches = matcher.Match(descriptors_1, descriptors_2);

                    double max_dist = 1000;
                    double min_dist = 0;
                    //进行2次筛选获得优质点
                    for (int i = 0; i < descriptors_1.Rows; i++)
                    {
                        double dist = matches[i].Distance;
                        if (dist > min_dist)
                        {
                            min_dist = dist;
                        }

                        if (dist < max_dist)
                        {
                            max_dist = dist;

                        }
                    }

                    List<Point2f> scene_corners, obj_corners;
                    scene_corners = new List<Point2f>();
                    obj_corners = new List<Point2f>();

                    List<DMatch> goodMatchesList;
                    goodMatchesList = new List<DMatch>();
                    for (int i = 0; i < descriptors_1.Rows; i++)
                    {
                        double dist = matches[i].Distance;
                        if (dist < Math.Max(max_dist * 2, 0.02))
                        {
                            scene_corners.Add(keypoints_1[matches[i].QueryIdx].Pt);
                            obj_corners.Add(keypoints_2[matches[i].TrainIdx].Pt);
                            goodMatchesList.Add(matches[i]);
                        }
                    }

                    var newMat = new Mat();
                    var Points2d = scene_corners.ConvertAll(new Converter<Point2f, Point2d>(Point2fToPoint2d));
                    var goodPoints2d = obj_corners.ConvertAll(new Converter<Point2f, Point2d>(Point2fToPoint2d));
                    var mask = new Mat();
                    if (Points2d.Count > 0 && goodPoints2d.Count > 0)
                        Cv2.FindHomography(Points2d, goodPoints2d, HomographyMethods.Ransac, mask: mask);                    
                    SIF_MainEntry.WriteLog("goodMatches : " + goodMatchesList.Count());

                    if (mask.Rows > 2000)
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
        }
        /// <summary>
        /// Widens float coordinates to double for the Point2d overload of FindHomography used
        /// above.
        /// </summary>
        private static Point2d Point2fToPoint2d(Point2f input)
        {
            var output = new Point2d(input.X, input.Y);
            return output;
        }

    }
}
