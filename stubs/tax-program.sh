#!/bin/sh
# Stand-in for the tax program TWWnn.exe, which the utility starts in an installation folder so that it
# recreates its empty database tables. Copy it into the installation folder as TWWnn.exe (e.g. uts10/TWW10.exe).
# Started there, it creates 54 empty tables as .DBF files in DATABASE and an empty emp.dbf beside them, then
# waits until it is killed.
mkdir -p DATABASE
i=1
while [ $i -le 54 ]; do
    : > DATABASE/TABLE$i.DBF
    i=$((i + 1))
done
: > DATABASE/emp.dbf
while :; do
    sleep 1
done
