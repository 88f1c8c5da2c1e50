#!/usr/bin/env python3
"""Writes the update's file lists (StreamingAssets/filestructure.bin, cdn/filehead.bin) from the
files they list (cdn/update/resources.txt is left for the in-game download: load type 1), and the
CDN's 7z file cdn/update/readme.txt (needs the 7zz tool, Debian package 7zip). The other settings
under StreamingAssets/ and cdn/ are plain text, edited by hand."""
import hashlib
import os
import subprocess
import tempfile

ROOT = os.path.dirname(os.path.abspath(__file__))
STREAMING = os.path.join(ROOT, "StreamingAssets")
CDN = os.path.join(ROOT, "cdn")
README = b"readme v2: delivered as a 7z archive\n"


def entry(rel, content, web_size, web_state, structure=None, load_type="0"):
    """One line: relative path, md5 of the content, size on the web in MB, load type, web state, structure."""
    cols = [rel, hashlib.md5(content).hexdigest(), repr(web_size / 1048576.0), load_type, web_state]
    return "\t".join(cols + ([structure] if structure else [])) + "\n"


def read(*parts):
    with open(os.path.join(*parts), "rb") as f:
        return f.read()


def main():
    archive = os.path.join(CDN, "update", "readme.txt")
    with tempfile.TemporaryDirectory() as tmp:
        src = os.path.join(tmp, "readme.txt")
        with open(src, "wb") as f:
            f.write(README)
        if os.path.exists(archive):
            os.remove(archive)
        subprocess.run(["7zz", "a", "-t7z", "-bd", "-y", archive, src], check=True, stdout=subprocess.DEVNULL)

    notice_v1 = read(STREAMING, "update", "notice.txt")
    with open(os.path.join(STREAMING, "filestructure.bin"), "w", newline="\n") as f:
        f.write("1\n" + entry("update/notice.txt", notice_v1, len(notice_v1), "Normal", "InStreamingPath"))

    notice_v2 = read(CDN, "update", "notice.txt")
    with open(os.path.join(CDN, "filehead.bin"), "w", newline="\n") as f:
        f.write("1\n")
        f.write(entry("update/notice.txt", notice_v2, len(notice_v2), "Normal"))
        f.write(entry("update/readme.txt", README, os.path.getsize(archive), "CompressWith7Z"))
        resources = read(CDN, "update", "resources.txt")
        f.write(entry("update/resources.txt", resources, len(resources), "Normal", load_type="1"))


if __name__ == "__main__":
    main()
